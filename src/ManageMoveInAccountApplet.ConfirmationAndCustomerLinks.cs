/*
 * Renders the move-in confirmation summary into labels and dynamic group areas, and handles the
 * link and button clicks that switch the customer, search and occupant sections of the move-in
 * form. Each method reads shared components from CompList by ID (the account, account contact and
 * move-in setup) and values saved earlier in state, such as the user control decorator ID and the
 * services text. Every step adds its outcome to one Result with +=, and most later steps run only
 * while that result is still successful, so the first failure skips the remaining rendering. The
 * moved-out account key on the account is shared state: the select, no and deposit methods set,
 * reset or test it, with a key of 1 or below meaning no moved-out account.
 */
using System;
using System.Data;
using System.Web;
using System.Web.UI;
using System.ComponentModel;
using Welririx.Core;
using Welririx.Core.Business;
using Welririx.Core.Data;
using Welririx.Core.Data.Paging;
using Welririx.Core.Security;
using Welririx.UI.Web;
using Welririx.UI.Web.Controls;
using Welririx.Resources;

namespace Welririx.Billing
{
	/// <summary>
	/// Applet that manages moving a customer into an account.
	/// </summary>
    /// 
    public partial class ManageMoveInAccountApplet : ChildVisualApplet
    {
        #region Render Method

        /// <summary>
        /// Renders the SummaryInformationConfirmation page details.
        /// </summary>
        /// <returns>Result object</returns>
        ///
        private Result RenderConfirmationPageDetails()
        {
            // The move-in address, move-in date, mailing address and services are rendered in that
            // order, each gated on the accumulated result, so a failure in one section leaves
            // every later section unrendered.
            Result result = Result.Success;

            result += RenderConfirmationMoveInAddress();

            if (result.IsSuccess)
                result += RenderConfirmationMoveInDate();

            if (result.IsSuccess)
                result += RenderConfirmationCustomerAddress();

            if (result.IsSuccess)
                result += RenderAddedServices(true);

            return result;
        }

        /// <summary>
        /// Renders the SummaryInformationConfirmation page details.
        /// </summary>
        /// <returns>Result object</returns>
        ///
        private Result RenderConfirmationNoServicePageDetails()
        {
            // Only the services section is rendered, with the flag false, so no setup confirmation
            // message is added; the IsSuccess test sits before this single step.
            Result result = Result.Success;

            if (result.IsSuccess)
                result += RenderAddedServices(false);

            return result;
        }

        /// <summary>
        /// Renders the Customer Address in the confirmation page.
        /// </summary>
        /// <returns>Result object</returns>
        ///
        private Result RenderConfirmationCustomerAddress()
        {
            Result result = Result.Success;

            // A missing group area or account contact is not an error: the method then returns
            // success without adding any labels, and only the label calls or the name lookup can
            // add a failure.
            GroupArea confirmationGroupArea = (GroupArea)FindControl(m_CONFIRMATION2GroupArea);

            if (confirmationGroupArea != null)
            {
                DynamicGUI dynGUI = new DynamicGUI(confirmationGroupArea);

                if (dynGUI != null)
                {
                    // The same contact component supplies both the identity used for the full name
                    // and the street, city, state and postal code lines.
                    IAccountContact accContact = CompList.GetByID(m_ACCOUNTCONTACT) as IAccountContact;
                    if (accContact != null)
                    {

                        // The introduction label starts with a line break followed by one
                        // non-breaking space and is added before the name is looked up.
                        result += dynGUI.AddLabel(m_CONFIRMATIONPART3Label, HtmlStrings.LineBreak + "&nbsp;Your bills will be mailed as",
                            NullDefault.StringDefault, true, DynamicGUI.ControlAlignment.Left, true, 0, NullDefault.StringDefault, true);

                        if (result.IsSuccess)
                        {
                            string customerAddress = NullDefault.StringDefault;
                            string customerName = NullDefault.StringDefault;

                            // GetFullName fills customerName through its out parameter; if it
                            // fails, the address block label is never added, though the
                            // introduction label above already exists.
                            result += accContact.Identity.GetFullName(out customerName);

                            if (result.IsSuccess)
                            {
                                // Each contact value is HTML-encoded before being wrapped in bold
                                // tags, while the break tags and runs of non-breaking spaces that
                                // indent each row are kept as raw markup. Example: name and first
                                // address line give an indented bold name row, a break, then an
                                // indented bold street row.
                                customerAddress = "&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;" +
                                    "<B> " + HttpUtility.HtmlEncode(customerName) + "</B><BR>&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;" +
                                    "&nbsp;<B>" + HttpUtility.HtmlEncode(accContact.Contact.AddressLine1) + "</B>";
                                // The second address line is added as its own row only when it
                                // differs from NullDefault.StringDefault, so an unset second line
                                // adds no extra break.
                                if (accContact.Contact.AddressLine2 != NullDefault.StringDefault)
                                {
                                    customerAddress = customerAddress + "<BR>&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;" +
                                        "&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;<B>" + HttpUtility.HtmlEncode(accContact.Contact.AddressLine2) + "</B>";
                                }
                                // City, state and postal code share the last row in the form
                                // "City, State Postal", each part encoded separately.
                                customerAddress = customerAddress + "<BR>&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;" +
                                    "&nbsp;&nbsp;<B>" + HttpUtility.HtmlEncode(accContact.Contact.City) + ", " + HttpUtility.HtmlEncode(accContact.Contact.State) + " " + HttpUtility.HtmlEncode(accContact.Contact.PostalCode) + "</B>";

                                // A trailing break is appended to the whole block before it is
                                // added as one label.
                                result += dynGUI.AddLabel(m_CONFIRMATIONNAMELabel, customerAddress + "<BR>",
                                NullDefault.StringDefault, true, DynamicGUI.ControlAlignment.Left, true, 0, NullDefault.StringDefault, true);

                            }

                        }

                    }

                }
            }

            return result;
        }

        /// <summary>
        /// Renders the Confirmation Move In Date.
        /// </summary>
        /// <returns>Result object</returns>
        ///
        private Result RenderConfirmationMoveInDate()
        {
            // A missing account is reported as a null component error, while a missing date label
            // is skipped silently and still returns success.
            Result result = Result.Success;

            IAccount account = CompList.GetByID(m_ACCOUNT) as IAccount;

            if (account != null)
            {
                Label dateLabel = FindControl(m_CONFIRMATIONDATELabel) as Label;
                if (dateLabel != null)
                {
                    // ToLongDateString follows the current culture's long date pattern, so in
                    // en-US a date appears with the weekday, month name, day and year.
                    dateLabel.Text = account.MoveInDate.ToLongDateString();
                }
            }
            else
                result += new Result(this, ResultCodesApplet.NULLComponent, ResultSeverity.Error, "Null Account object in RenderConfirmationMoveInDate().");

            return result;
        }

        /// <summary>
        /// Renders the Confirmation Move In address.
        /// </summary>
        /// <returns>Result object</returns>
        ///
        private Result RenderConfirmationMoveInAddress()
        {
            // The account address is formatted into addressText through a ref argument; a missing
            // account adds an error instead.
            Result result = Result.Success;

            string addressText = NullDefault.StringDefault;

            IAccount account = CompList.GetByID(m_ACCOUNT) as IAccount;

            if (account != null)
                result += account.Address.AsString(ref addressText);
            else
                result += new Result(this, ResultCodesApplet.NULLComponent, ResultSeverity.Error, "Null Account object in RenderConfirmationMoveInAddress().");

            // The label is updated only when formatting succeeded, so with a null account the
            // label keeps whatever text it had.
            if (result.IsSuccess)
            {
                // This label is found by a literal control ID rather than a field constant, and
                // the formatted address is encoded and shown in bold.
                Label addressLabel = FindControl("lblConfirmationPart2") as Label;

                if (addressLabel != null)
                {
                    addressLabel.Text = "<B>" + HttpUtility.HtmlEncode(addressText) + "</B>";
                }
            }

            return result;
        }

        /// <summary>
        /// Renders the Added Services.
        /// </summary>
        /// <returns>Result object</returns>
        ///
        private Result RenderAddedServices(bool p_bServiceFlag)
        {
            // The services text is a value saved in state earlier; if it is absent the method
            // reports a failed operation, whereas a missing group area returns success with
            // nothing rendered.
            Result result = Result.Success;

            GroupArea servicesGroupArea = FindControl(m_CONFIRMATION3GroupArea) as GroupArea;

            if (servicesGroupArea != null)
            {
                DynamicGUI dynGUI = new DynamicGUI(servicesGroupArea);

                if (dynGUI != null)
                {
                    object serviceLines = GetStateValue(m_SVServices);

                    if (serviceLines != null)
                    {
                        // The stored value is converted to a string and added as one label here
                        // without any further encoding.
                        string strService = Converter.CastToString(serviceLines);

                        result += dynGUI.AddLabel("lblServices", strService, NullDefault.StringDefault,
                        true, DynamicGUI.ControlAlignment.Left, true, 0, NullDefault.StringDefault, true);

                        // property based balance message
                        if (result.IsSuccess)
                        {
                            // The property-based balance message comes back as
                            // NullDefault.StringDefault when there is nothing to show, and then
                            // neither the spacer nor the message label is added.
                            string strPropertyMessage = NullDefault.StringDefault;
                            result += RenderPropertyBasedBalanceMessage(out strPropertyMessage);

                            if (result.IsSuccess && strPropertyMessage != NullDefault.StringDefault)
                            {
                                // An empty label with its fourth argument false is added as a
                                // spacer between the services text and the balance message.
                                result += dynGUI.AddLabel("lblBlank", NullDefault.StringDefault, NullDefault.StringDefault, false,
                                DynamicGUI.ControlAlignment.Left, true, 0, NullDefault.StringDefault, true);

                                if (result.IsSuccess)
                                {
                                    result += dynGUI.AddLabel("lblMessage", strPropertyMessage, NullDefault.StringDefault,
                                    true, DynamicGUI.ControlAlignment.Left, true, 0, NullDefault.StringDefault, true);
                                }
                            }
                        }

                        // prefetch deposit charge
                        if (result.IsSuccess)
                        {
                            // The deposit charge message follows the same pattern: spacer and
                            // message are added only when the returned text differs from the null
                            // default.
                            string strDepositChargeMessage = NullDefault.StringDefault;
                            result += RenderDepositChargeMessage(out strDepositChargeMessage);

                            if (result.IsSuccess && strDepositChargeMessage != NullDefault.StringDefault)
                            {
                                result += dynGUI.AddLabel("lblBlankDepositCharge", NullDefault.StringDefault, NullDefault.StringDefault, false,
                                DynamicGUI.ControlAlignment.Left, true, 0, NullDefault.StringDefault, true);

                                if (result.IsSuccess)
                                {
                                    result += dynGUI.AddLabel("lblDepositChargeMessage", strDepositChargeMessage, NullDefault.StringDefault,
                                    true, DynamicGUI.ControlAlignment.Left, true, 0, NullDefault.StringDefault, true);
                                }
                            }
                        }
                        if (result.IsSuccess)
                        {
                            // The direct debit confirmation message is added to the same dynamic
                            // area after the two optional messages, and only while the result is
                            // successful.
                            result += RenderDirectDebitConfirmationMessage(dynGUI);
                        }

                        // Only the full confirmation path appends the setup's confirmation
                        // message; when that message is empty a bare line break is added instead,
                        // so the label exists whenever the setup is found.
                        if (p_bServiceFlag)
                        {
                            IMoveInSetup moveInSetup = CompList.GetByID(m_MOVEINSETUP) as IMoveInSetup;

                            if (moveInSetup != null)
                            {
                                if (moveInSetup.ConfirmationMessage.Length > 0)
                                {
                                    // The configured message is placed between line breaks, after
                                    // a single non-breaking space.
                                    result += dynGUI.AddLabel(m_CONFIRMATIONMESSAGELabel, "<BR>&nbsp;" +
                                        moveInSetup.ConfirmationMessage + "<BR>", NullDefault.StringDefault,
                                        true, DynamicGUI.ControlAlignment.Left, true, 0, NullDefault.StringDefault, true);
                                }
                                else
                                {
                                    result += dynGUI.AddLabel(m_CONFIRMATIONMESSAGELabel, "<BR>", NullDefault.StringDefault,
                                    true, DynamicGUI.ControlAlignment.Left, true, 0, NullDefault.StringDefault, true);
                                }
                            }
                            else
                                result += new Result(this, ResultCodesApplet.NULLComponent, ResultSeverity.Error, "MoveInSetup complist is null in RenderAddedServices().");
                        }
                    }
                    else
                        result += new Result(this, ResultCodesApplet.FAILEDOperation, ResultSeverity.Error, "State value not found RenderAddedServices().");
                }
            }

            return result;
        }

        /// <summary>
        /// Renders the Property Based Balance Message.
        /// </summary>
        /// <param name="p_sMessage">property based balance message</param>
        /// <returns>Result object</returns>
        ///
        private Result RenderPropertyBasedBalanceMessage(out string p_sMessage)
        {
            // Builds a message only for tenant move-ins: it looks for an owner account at the same
            // address and, if that owner has a property-based debit balance, loads a localized
            // message with the amount. Any other occupant leaves the message at the null default
            // and returns success.
            Result result = Result.Success;
            string strMessage = NullDefault.StringDefault;

            IAccount account = CompList.GetByID(m_ACCOUNT) as IAccount;
            // Two fresh components are created for the current user: a collection to search and a
            // single account that receives a copy of the first match.
            IAccount accountProperty = NewComponent(m_ACCOUNTMoniker, CurrentUser) as IAccount;
            IAccountCollection accountsProperty = NewComponent(m_ACCOUNTSMoniker, CurrentUser) as IAccountCollection;

            if ((account != null) && (accountsProperty != null))
            {
                if (account.Occupant == "TENANT")
                {
                    // Only owner accounts at the tenant's address key that are open or transferred
                    // are loaded; the two statuses are combined with a bitwise OR.
                    result += accountsProperty.LoadAccountOnAddress(account.Address.AddressKey, "OWNER",
                        AccountStatus.Open | AccountStatus.Transferred);

                    if (result.IsSuccess && accountsProperty.Count > 0)
                    {
                        if (accountProperty != null)
                        {
                            // Only the first matching owner account is copied; any further matches
                            // are ignored.
                            result += accountProperty.CopyFrom(accountsProperty[0]);

                            // A balance equal to NullDefault.DecimalDefault counts as no balance.
                            // Example: a balance of 125.5 formatted with "C" in en-US gives
                            // $125.50, which becomes the only argument to the localized template.
                            if (result.IsSuccess && accountProperty.PropertyBasedDebitBalance != NullDefault.DecimalDefault)
                            {
                                strMessage = NullDefault.StringDefault;

                                result += LoadLocalString(ref strMessage, "PropertyBasedBalanceMessage",
                                    new string[] { accountProperty.PropertyBasedDebitBalance.ToString("C") });
                            }
                        }
                        else
                            result += new Result(this, ResultCodesApplet.NULLComponent, ResultSeverity.Error, "Null Account object in RenderPropertyBasedBalanceMessage().");
                    }
                }
            }
            else
                result += new Result(this, ResultCodesApplet.NULLComponent, ResultSeverity.Error,
                    "Null AccountCollection or Account object in RenderPropertyBasedBalanceMessage().");

            // The out parameter is assigned on every path, including the error paths, so the
            // caller can always compare it with the null default.
            p_sMessage = strMessage;

            return result;
        }

        /// <summary>
        /// Renders the Deposit Charge Message.
        /// </summary>
        /// <param name="p_sDepositChargeMessage">deposit charge message</param>
        /// <returns>Result object</returns>
        ///
        private Result RenderDepositChargeMessage(out string p_sDepositChargeMessage)
        {
            // Looks up the account the customer moved out of and, when it qualifies, builds a
            // localized deposit charge message from its deposit demand.
            Result result = Result.Success;
            string strMessage = NullDefault.StringDefault;

            decimal decDepositCharge = NullDefault.DecimalDefault;

            IAccount account = CompList.GetByID(m_ACCOUNT) as IAccount;
            IAccount accountMoveOut = NewComponent(m_ACCOUNTMoniker, CurrentUser) as IAccount;

            if ((account != null) && (accountMoveOut != null))
            {
                // Keys of 1 or below mean no moved-out account, so nothing is loaded and the
                // message stays the null default with a successful result.
                if (account.MovedOutAccount.AccountKey > 1)
                {
                    accountMoveOut.AccountKey = account.MovedOutAccount.AccountKey;
                    // The moved-out account is loaded into the fresh component by copying the key
                    // first, then calling LoadByKey.
                    result += accountMoveOut.LoadByKey();

                    //Bug 39668 - Deposit Charge does not display on MIACommonApplet
                    if ((accountMoveOut.MoveOutStatus == MoveOutStatus.MovedOut
                        || accountMoveOut.MoveOutStatus == MoveOutStatus.OwnerOccupied)
                        && !accountMoveOut.HasFinalBill && accountMoveOut.TransferredTo.AccountKey <= 1)
                    {
                        // The deposit demand is used only when the old account is moved out or
                        // owner-occupied, has no final bill and has no transfer target, that is a
                        // transfer key of 1 or below.
                        decDepositCharge = accountMoveOut.DepositDemand;
                    }
                    else // clear out account moved out if it doesn't meet the criteria
                    {
                        // When the old account does not qualify, the moved-out link is cleared and
                        // set back to key 1, the same no-account value tested above, so later
                        // renders skip the lookup.
                        result += account.MovedOutAccount.Clear();
                        account.MovedOutAccount.AccountKey = 1;
                    }

                    if (result.IsSuccess && decDepositCharge != NullDefault.DecimalDefault)
                    {
                        // Example: a deposit demand of 200 formatted with "C" in en-US gives
                        // $200.00 as the template argument.
                        result += LoadLocalString(ref strMessage, "DepositChargeMessage",
                            new string[] { decDepositCharge.ToString("C") });
                    }

                }
            }
            else
                result += new Result(this, ResultCodesApplet.NULLComponent, ResultSeverity.Error,
                    "Account component is NULL in RenderDepositChargeMessage().");

            // As with the balance message, the out parameter is always assigned before returning.
            p_sDepositChargeMessage = strMessage;

            return result;
        }

		//Bug#34572 
		/// <summary>
		/// Sets the InfoViewerEnable attribute of the Owner/Tenant links on the Occupant Prompt.
		/// </summary>
        private Result ChangeTenantOwnerLinksOccupantPrompt(bool p_bEnableOwnerInfoviewer)
        {
            // The two links always receive opposite InfoViewerEnable values: passing false
            // disables the owner link's info viewer and enables the tenant link's. Neither call is
            // gated on IsSuccess, so both run even if the first fails.
            Result result = Result.Success;

            result += SetControlAttribute(GetDecoratedName(m_OCCUPANTPROMPTOWNERLabel), "InfoViewerEnable", p_bEnableOwnerInfoviewer);
            result += SetControlAttribute(GetDecoratedName(m_OCCUPANTPROMPTTENANTLabel), "InfoViewerEnable", !p_bEnableOwnerInfoviewer);

            return result;
        }
        #endregion Render Methods

        #region Click Method

		/// <summary>
		/// Called when AddComments is clicked for CustomerIdentification section.
		/// Occurs when a request is received to create setup a view that
		/// allows the user to add comments into the message memo.
		/// </summary>
		/// <returns>Result object</returns>
		/// 
        public Result OnClickAddCommentsCI()
		{
			// Delegates to the customer identification comments display, passing true; the
			// seasonal address handler below follows the same pattern.
			Result result = Result.Success;
			
			result += DisplayCustomerIdentificationComments(true);
			
            return result;
		}

		/// <summary>
		/// Called when AddComments is clicked for SeasonalAdddress section.
		/// Occurs when a request is received to create setup a view that
		/// allows the user to add comments into the memo using bullets and numbering.
		/// </summary>
		/// <returns>Result object</returns>
		/// 
        public Result OnClickAddCommentsSA()
		{
			// Delegates to the seasonal address comments display, passing true.
			Result result = Result.Success;

            result += DisplaySeasonalAddressComments(true);

			return result;
		}

		/// <summary>
		/// Called when the user selects the ClearLink from modify customer page.
		/// Occurs when a request is received to create setup a view that
		/// allows the user to remove data from the original seasonal address section.
		/// </summary>
		/// <returns>Result object</returns>
		/// 
        public Result OnClickClearLink()
		{
			// Delegates entirely to the seasonal address clearing routine and returns its result.
			Result result = Result.Success;

            result += ClearSeasonalAddressSection();

			return result;
		}

		/// <summary>
		/// Called when the user selects the Customer Identification Link from the modify customer page.
		/// Occurs when a request is received to show the infoviewer and hide this title.
		/// </summary>
		/// <returns>Result object</returns>
		/// 
        public Result OnClickCustomerIdentificationLink()
		{
			// The decorator ID saved in state identifies the user control instance; without it the
			// handler fails before the setup is read.
			Result result = Result.Success;

            object objSVUCCDecoratorID = GetStateValue(m_SVUCCDecoratorID);

            if (objSVUCCDecoratorID != null)
            {
                string strUCCDecoratorID = Converter.CastToString(objSVUCCDecoratorID);

                IMoveInSetup moveInSetup = CompList.GetByID(m_MOVEINSETUP) as IMoveInSetup;
                if (moveInSetup != null)
                {
                    // The setup's customer alert and existing-contact comment flags are passed
                    // through to decide what the identification details show.
                    result += LoadCustomerIdentificationDetails(strUCCDecoratorID, moveInSetup.ShowCustomerAlerts,
                        moveInSetup.ShowCommentsForExistingContact);
                }
                else
                    result += new Result(this, ResultCodesApplet.NULLComponent, ResultSeverity.Error, "Null MoveInSetup object in OnClickCustomerIdentificationLink().");

                if (result.IsSuccess)
                {
                    // The title's info viewer is switched off through a page command only after
                    // the details have loaded successfully.
                    result += Page.AddCommand(
                        new CmdSetControlAttribute(GetDecoratedName(m_CUSTOMERIDENTIFICATIONTITLELabel),
                        "InfoViewerEnable", false));
                }
            }
            else
                result += new Result(this, ResultCodesApplet.FAILEDOperation, ResultSeverity.Error, "State value not found OnClickCustomerIdentificationLink().");

			return result;
		}

		/// <summary>
		/// Called when the user clicks yes, and selects associate with existing contact,
		/// display alerts and identifications.
		/// </summary>
		/// <returns>Result object</returns>
		///
        public Result OnClickLocateByServiceAddress()
        {
            // The link label's current text works as a two-way toggle: "Locate By Service Address"
            // renders the search section without a setup and changes the text to "Locate By
            // Identity"; that text renders with the setup and changes it back. Any other text does
            // nothing and returns success.
            Result result = Result.Success;

            object objSVUCCDecoratorID = GetStateValue(m_SVUCCDecoratorID);

            if (objSVUCCDecoratorID != null)
            {
                string strUCCDecoratorID = Converter.CastToString(objSVUCCDecoratorID);

                // find out which rendering to do
                if (Converter.CastToString(GetControlValueContaining(m_LOCATEBYSERVICEADDRESSLabel)) == "Locate By Service Address")
                {
                    // Passing null instead of the setup is what separates this branch from the
                    // identity branch below.
                    result += RenderSearchParameterSection(strUCCDecoratorID, null);

                    if (result.IsSuccess)
                    {
                        result += SetControlValueContaining(m_LOCATEBYSERVICEADDRESSLabel, "Locate By Identity");
                    }
                }
                else if (Converter.CastToString(GetControlValueContaining(m_LOCATEBYSERVICEADDRESSLabel)) == "Locate By Identity")
                {
                    IMoveInSetup moveInSetup = CompList.GetByID(m_MOVEINSETUP) as IMoveInSetup;

                    if (moveInSetup != null)
                    {
                        result += RenderSearchParameterSection(strUCCDecoratorID, moveInSetup);

                        if (result.IsSuccess)
                        {
                            result += SetControlValueContaining(m_LOCATEBYSERVICEADDRESSLabel, "Locate By Service Address");
                        }
                    }
                    else
                        result += new Result(this, ResultCodesApplet.NULLComponent, ResultSeverity.Error, "MoveInSetup object not found OnClickLocateByServiceAddress().");
                }
            }
            else
                result += new Result(this, ResultCodesApplet.FAILEDOperation, ResultSeverity.Error, "State value not found OnClickLocateByServiceAddress().");

            return result;
        }

        /// <summary>
        /// Called when the user selects no when selecting to associate with existing contact,
        /// Swaps those control out and shows the add new contact controls.
        /// </summary>
        /// <returns>Result object</returns>
        ///
        public Result OnClickNoContactLink()
		{
			// The decorator ID is read from the No link itself rather than from state.
			Result result = Result.Success;

            string strUCCDecoratorID = NullDefault.StringDefault;

            result += GetDecoratorID(m_NOLabel, out strUCCDecoratorID);

            if (result.IsSuccess)
            {
                // 1) swap out search parameter section for blank page.
                result += SwapBlankPage(strUCCDecoratorID);
            }

            IAccountContact accContact;
            if (result.IsSuccess)
            {
                // The account contact is cleared before its address is filled, so no data from an
                // earlier selection remains in it.
                accContact = CompList.GetByID(m_ACCOUNTCONTACT) as IAccountContact;
                if (accContact != null)
                {
                    result += accContact.Clear();

                    if (result.IsSuccess)
                    {
                        // 2) set contact information address.
                        result += SetsContactInformationAddress(ref accContact);
                    }
                }
                else
                    result += new Result(this, ResultCodesApplet.NULLComponent, ResultSeverity.Error, "AccountContact complist is null in OnClickNoContactLink().");
            }

            // False is passed here, while the select-contact and yes handlers pass true.
            if (result.IsSuccess)
            {
                // 3) render the right user control
                result += RenderCustomerInformationSection(strUCCDecoratorID, false);
            }

            if (result.IsSuccess)
            {
                result += RenderDirectDebitHeading();
            }

            // The No link is shown bold and the Yes link normal, the reverse of the yes handler.
            if (result.IsSuccess)
            {
                // 5) set no link bold
                result += SetSelectedControlBold(m_NOLabel);
            }

            if (result.IsSuccess)
            {
                // 6) set yes link normal.
                result += SetSelectedControlNormal(m_YESLabel);
            }

            if (result.IsSuccess)
            {
                // True is passed here, the opposite of the yes handler's argument.
                result += ChangeYesNoLinkTitle(true);
            }

            // clear drop down
            GridState gridStateSearchOption;
            if (result.IsSuccess)
            {
                // Any selection in the search option grid is cleared; a missing grid state is
                // skipped without error.
                gridStateSearchOption = GetControlValueContaining(m_SEARCHOPTIONGrid) as GridState;
                if (gridStateSearchOption != null)
                {
                    result += gridStateSearchOption.ClearSelections();
                }
            }

            // This block is not gated on IsSuccess, so the moved-out link is reset to key 1 even
            // after a failure; with key 1 the deposit charge lookup loads nothing.
            IAccount account = CompList.GetByID(m_ACCOUNT) as IAccount;
            if (account != null)
            {
                result += account.MovedOutAccount.Clear();
                account.MovedOutAccount.AccountKey = 1;
            }
            else
                result += new Result(this, ResultCodesApplet.NULLComponent, ResultSeverity.Error, "Account component is null in OnClickSelectContact().");

			return result;
		}

		/// <summary>
		/// Called when AddNewContactLink is clicked.
		/// Swaps the controls for adding a new contact.
		/// </summary>
		/// <returns>Result object</returns>
		/// 
        public Result OnClickAddNewContactLink()
		{
			// Runs the same swap, clear, address and render steps as the No link, but reads the
			// decorator ID from state and leaves the link styling and the moved-out account
			// unchanged.
			Result result = Result.Success;

            object objSVUCCDecoratorID = GetStateValue(m_SVUCCDecoratorID);

            if (objSVUCCDecoratorID != null)
            {
                string strUCCDecoratorID = Converter.CastToString(objSVUCCDecoratorID);

                if (result.IsSuccess)
                {
                    // The search parameter area is swapped for a blank page before the contact is
                    // cleared and refilled.
                    result += SwapBlankPage(strUCCDecoratorID);
                }

                if (result.IsSuccess)
                {
                    IAccountContact accContact = CompList.GetByID(m_ACCOUNTCONTACT) as IAccountContact;
                    if (accContact != null)
                    {
                        result += accContact.Clear();

                        if (result.IsSuccess)
                        {
                            // 2) set contact information address.
                            result += SetsContactInformationAddress(ref accContact);
                        }
                    }
                    else
                        result += new Result(this, ResultCodesApplet.NULLComponent, ResultSeverity.Error, "AccountContact complist is null in OnClickAddNewContactLink().");
                }

                if (result.IsSuccess)
                {
                    // 3) render the right user control
                    result += RenderCustomerInformationSection(strUCCDecoratorID, false);
                }

                if (result.IsSuccess)
                {
                    // True is passed, matching the No link handler.
                    result += ChangeYesNoLinkTitle(true);
                }

                // clear drop down
                if (result.IsSuccess)
                {
                    // clear drop down
                    GridState gridStateSearchOption = GetControlValueContaining(m_SEARCHOPTIONGrid) as GridState;
                    if (gridStateSearchOption != null)
                    {
                        result += gridStateSearchOption.ClearSelections();
                    }
                }
            }
            else
                result += new Result(this, ResultCodesApplet.FAILEDOperation, ResultSeverity.Error, "State value not found OnClickAddNewContactLink().");

			return result;
		}

        /// <summary>
		/// Called when the user selects the Seasonal Address Link from the modify customer page.
		/// Occurs when a request is received to show the infoviewer and hide this title.
		/// Also performs a render on the SeasonalAddressDetails.
		/// </summary>
		/// <returns>Result object</returns>
		/// 
        public Result OnClickSeasonalAddressLink()
		{
			// The title's info viewer is disabled first; the seasonal address details render only
			// if that command was added successfully.
			Result result = Result.Success;

			result += Page.AddCommand(
				new CmdSetControlAttribute(GetDecoratedName(m_SEASONALADDRESSTITLELabel),
					"InfoViewerEnable", false));
			
			if (result.IsSuccess)
			{
                result += RenderSeasonalAddressDetails(true);
			}

			return result;
		}

		/// <summary>
		/// Called when the user clicks yes, and selects associate with existing contact,
		/// display alerts and identifications.
		/// </summary>
		/// <returns>Result object</returns>
		///
        public Result OnClickSelectContact()
        {
            // Loads the chosen contact and stores its account key as the moved-out account, which
            // the deposit charge lookup later tests and loads.
            Result result = Result.Success;

            // read the UCC decorator.
            object objSVUCCDecoratorID = GetStateValue(m_SVUCCDecoratorID);
            if (objSVUCCDecoratorID != null)
            {
                string strSVUCCDecoratorID = Converter.CastToString(objSVUCCDecoratorID);

                if (result.IsSuccess)
                {
                    IAccountContact accContact = CompList.GetByID(m_ACCOUNTCONTACT) as IAccountContact;
                    if (accContact != null)
                    {
                        result += accContact.Clear();

                        // 3) load the contact component.
                        if (result.IsSuccess)
                        {
                            // The contact is reloaded into the just-cleared component through a
                            // ref argument.
                            result += LoadContactComponent(ref accContact);

                            IAccount account = CompList.GetByID(m_ACCOUNT) as IAccount;
                            if (account != null)
                            {
                                // Any key above 1 here lets the deposit charge lookup load that
                                // account; 1 or below means none.
                                account.MovedOutAccount.AccountKey = accContact.Account.AccountKey;
                            }
                            else
                                result += new Result(this, ResultCodesApplet.NULLComponent, ResultSeverity.Error, "Account component is null in OnClickSelectContact().");
                        }
                    }
                    else
                        result += new Result(this, ResultCodesApplet.NULLComponent, ResultSeverity.Error, "AccountContact complist is null in OnClickSelectContact().");
                }

                // 4) render the right user control.
                if (result.IsSuccess)
                {
                    result += RenderCustomerInformationSection(strSVUCCDecoratorID, true);
                }

                if (result.IsSuccess)
                {
                    result += RenderDirectDebitHeading();
                }

                if (result.IsSuccess)
                {
                    // PerformToWindow is set on the base only after every earlier step succeeded.
                    base.PerformToWindow = true;
                }
            }
            else
                result += new Result(this, ResultCodesApplet.FAILEDOperation, ResultSeverity.Error, "State value not found OnClickSelectContact().");

            return result;
        }

		/// <summary>
		/// Called when the user selects the SearchButton from the modify customer page.
		/// Occurs when a request is received to swap the Customer Search Area.
		/// </summary>
		/// <returns>Result object</returns>
		/// 
        public Result OnClickStartSearch()
		{
			// Swaps in the customer search control, then either shows the locate-by-address link
			// or moves the add-new-contact label to a 190px left offset, depending on the setup,
			// before naming the ID column and loading the grid.
			Result result = Result.Success;

            object objSVUCCDecoratorID = GetStateValue(m_SVUCCDecoratorID);

            if (objSVUCCDecoratorID != null)
            {
                string strUCCDecoratorID = Converter.CastToString(objSVUCCDecoratorID);

                // The control ID is the decorator ID followed by the search area suffix, and the
                // control path is relative to PagePath.
                result += SwapView(strUCCDecoratorID + m_SEARCHAREAUserControl, PagePath + "/MoveInAccountCustomerSearch.ascx");
            }
            else
                result += new Result(this, ResultCodesApplet.FAILEDOperation, ResultSeverity.Error, "State value not found OnClickStartSearch().");

            // conditionally LocateByServiceAddress
            if (result.IsSuccess)
            {
                IMoveInSetup moveInSetup = CompList.GetByID(m_MOVEINSETUP) as IMoveInSetup;
                if (moveInSetup != null)
                {
                    if (moveInSetup.ShowLocateByServiceAddressLink)
                    {
                        Label lblLocateByServiceAddress = FindControl(m_LOCATEBYSERVICEADDRESSLabel) as Label;
                        lblLocateByServiceAddress.Visible = true;
                    }
                    else
                    {
                        Label lblAddNewContact = FindControl(m_ADDNEWCONTACTLabel) as Label;
                        lblAddNewContact.Style[m_LEFTStyle] = "190px";
                    }
                }
                else
                    result += new Result(this, ResultCodesApplet.NULLComponent, ResultSeverity.Error, "Null MoveInSetup object in OnClickStartSearch().");

                if (result.IsSuccess)
                {
                    Grid gridSearchOption = FindControl(m_SEARCHOPTIONGrid) as Grid;
                    if (gridSearchOption != null)
                    {
                        // The column keyed gcSSN takes its display name from the setup's search
                        // parameter title.
                        GridColumn gridColumn = gridSearchOption.Columns["gcSSN"];
                        gridColumn.DisplayName = moveInSetup.IDTitleForSearchParameter;
                    }

                    // The grid is loaded after the column title is set, and only while the result
                    // is successful.
                    result += LoadSearchGrid();
                }
            }

			return result;
		}

        /// <summary>
        /// Called when the user clicks the search button to get the search data.
        /// </summary>
        /// <returns>Result object</returns>
        ///
        public Result OnClickStartSearchByAddress()
        {
            // Clears the grid data, builds an empty search option table, searches addresses and
            // appends rows for each address key, then binds the table; nothing is bound if any
            // step fails.
            Result result = Result.Success;

            GridState gridStateSearchOption = GetControlValueContaining(m_SEARCHOPTIONGrid) as GridState;

            if (gridStateSearchOption != null)
            {
                DataTable dataTableSearchOptions = null;

                // Old rows are removed first so a new search does not mix with the previous
                // results.
                result += gridStateSearchOption.ClearData();

                if (result.IsSuccess)
                {
                    result += CreateSearchOption(out dataTableSearchOptions);
                }

                if (result.IsSuccess)
                {
                    DataSetPager dataSetSearch = null;

                    result += SearchAddresses(ref dataSetSearch);

                    if (result.IsSuccess)
                    {
                        // Each row's ADDRKEY is converted to an int and its rows appended; the
                        // loop does not stop on a failure, but the table is added only if every
                        // call succeeded.
                        foreach (DataRow drAddress in dataSetSearch.Tables[0].Rows)
                        {
                            result += LoadSearchGridByAddress(dataTableSearchOptions, Converter.CastToInt(drAddress["ADDRKEY"]));
                        }
                    }
                }

                // set data
                if (result.IsSuccess)
                {
                    result += gridStateSearchOption.AddData(dataTableSearchOptions);
                }
            }
            else
                result += new Result(this, ResultCodesApplet.NULLGridState, ResultSeverity.Error, "NUll Search Option GridState in OnClickStartSearchByAddress().");

            return result;
        }

        /// <summary>
        /// Called when the user selects yes from do you want to select associate contact,
        /// Swaps those control out and shows the search controls.
        /// </summary>
        /// <returns>Result object</returns>
        ///
        public Result OnClickYesContactLink()
		{
			// The decorator ID is read from the Yes link; the setup and contact are then required
			// before the search section renders.
			Result result = Result.Success;

            string strUCCDecoratorID = NullDefault.StringDefault;

            result += GetDecoratorID(m_YESLabel, out strUCCDecoratorID);

            if (result.IsSuccess)
            {
                IMoveInSetup moveInSetup = CompList.GetByID(m_MOVEINSETUP) as IMoveInSetup;

                // 2) call RenderSearchParameterSection.
                IAccountContact accContact = CompList.GetByID(m_ACCOUNTCONTACT) as IAccountContact;
                if (moveInSetup != null && accContact != null)
                {
                    // The contact is cleared before the search section renders, so no previously
                    // chosen contact carries over.
                    result += accContact.Clear();

                    if (result.IsSuccess)
                    {
                        result += RenderSearchParameterSection(strUCCDecoratorID, moveInSetup);
                    }
                }
                else
                    result += new Result(this, ResultCodesApplet.NULLComponent, ResultSeverity.Error, "MoveInSetup object not found in OnClickYesContactLink().");
            }

            if (result.IsSuccess)
            {
                // 3) render the right user control.
                result += RenderCustomerInformationSection(strUCCDecoratorID, true);
            }

            if (result.IsSuccess)
            {
                result += RenderDirectDebitHeading();
            }

            if (result.IsSuccess)
            {
                // 5) set yes link bold.
                result += SetSelectedControlBold(m_YESLabel);
            }

            if (result.IsSuccess)
            {
                // 6) set no link normal.
                result += SetSelectedControlNormal(m_NOLabel);
            }

            if (result.IsSuccess)
            {
                // False is passed here, the opposite of the No and add-new-contact handlers.
                result += ChangeYesNoLinkTitle(false);
            }

			return result;
		}

        /// <summary>
        /// Called when the user selects the OWNER Link from the Occupant Prompt section.
        /// Occurs when a request is received to call LoadMoveinDate and set Owner as the Occupant
        /// value in the ViewState.
        /// </summary>
        /// <returns>Result object</returns>
        ///
        public Result OnClickOwnerLinkOccupantPrompt()
        {
            // Records OWNER in state for the Done button and on the account, checks whether
            // another owner move-in blocks progress, and when it does not, loads the setup and the
            // services for one group area.
            Result result = Result.Success;
			// This flag starts at NullDefault.BoolDefault and is set only by the owner move-in
			// check.
			bool bCanProceedFurther = NullDefault.BoolDefault;

            IAccount account = CompList.GetByID(m_ACCOUNT) as IAccount;
			IAccountContact accContact = CompList.GetByID(m_ACCOUNTCONTACT) as IAccountContact;

            if (account != null && accContact !=null)
            {
                // The contact is cleared first; if that fails, the occupant is not changed and the
                // link steps are skipped.
                result += accContact.Clear();
                if (result.IsSuccess)
                {
                    SaveStateValue(m_SVDONEButtonAction, "OWNER");
                    account.Occupant = "OWNER";

                    // 2) Check for owner's services that have been moved in with same effective date
                    result += RenderOwnerMovingIn(account.Address.AddressKey, ref bCanProceedFurther);

					// This flag stays at its default when the setup is never loaded, so the link
					// styling below still runs in that case.
					bool bErrorInMoveInSetup = NullDefault.BoolDefault;
					// When the owner may move in at this address and the move-in setup loads
					// without error, the services are loaded through the "no owner moving in" path
					// with a group area count of 1.
					if ( bCanProceedFurther && result.IsSuccess)
					{
						// Load service problem when customer is not opening tenant service
						IMoveInSetup objMoveInSetup;
						result += LoadMoveInSetup(out objMoveInSetup, ref bErrorInMoveInSetup);

						if (result.IsSuccess && !bErrorInMoveInSetup)
						{
							// Call Load Address Services on no
							const int iGroupAreaCount = 1;
							result += LoadAddressServicesOnNoOwnerMovingIn(objMoveInSetup, iGroupAreaCount);
						}
					}
                    // 3) select the links for Tenant and Owner
					if (!bErrorInMoveInSetup)
					{
                    // The link styling runs only when the setup did not report an error, and each
                    // step is gated on the result.
                    if (result.IsSuccess)
                    {
                        result += SetSelectedControlBold(m_OCCUPANTPROMPTOWNERLabel);
                    }
					//Bug#34572 update 
					//Enables Owner infoviewer and disables tenant infoviewer on the occupant prompt because the user has not selected the number of days 
					//and a date to get to that code path.
					if (result.IsSuccess)
                    {
                        result += SetSelectedControlNormal(m_OCCUPANTPROMPTTENANTLabel);
                    }
                    if(result.IsSuccess)
                    {
                        // With false, the owner link's InfoViewerEnable becomes false and the
                        // tenant link's becomes true.
                        result += ChangeTenantOwnerLinksOccupantPrompt(false);
                    }
				}
                }
                if(result.IsSuccess)
                {
                    // The business check runs whenever the result is still successful, whether or
                    // not the owner could proceed.
                    bool bIsBusiness = NullDefault.BoolDefault;
                    result += GetAccountClassBusinessInformation(out bIsBusiness);
                    if (result.IsSuccess)
                    {
                        // The business type is copied into its edit box only for business
                        // account classes.
                        if (bIsBusiness)
                        {
                            result += base.SetControlValueContaining(GetDecoratedName(m_BUSINESSTYPEEditBox),account.BusinessType.Code);
                        }
                    }
                }
            }
            else
                result += new Result(this, ResultCodesApplet.NULLComponent, ResultSeverity.Error, "Null AccountContact or Account object in OnClickOwnerLinkOccupantPrompt().");


            return result;
        }
        #endregion Click Methods
    }
}
