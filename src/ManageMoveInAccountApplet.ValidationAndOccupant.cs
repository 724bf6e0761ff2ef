/*
 * Validates move-in data and renders the occupant part of the move-in screen for
 * ManageMoveInAccountApplet. The validators read the account contact from CompList or a control
 * value, set a ref flag and show a message when data is missing or invalid, leaving the caller to
 * act on the flag. Rendering runs RenderAddressSection, then RenderOccupantDetails, which lists
 * other accounts at the address through AddMoveInAccountTextTemplate, then RendersDefaultOccupant,
 * which prompts for tenant or owner and, for a tenant, hands over to RenderTenantMovingIn to
 * decide whether the move-in may proceed. The class field iOccupantCount is shared state:
 * RenderOccupantDetails resets it and each listed account advances it, which keeps the bullet
 * template IDs distinct. Each method folds its steps into a Result with +=, and many of them skip
 * later steps once one has failed.
 */
#region Using directives
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Data;
using System.Text.RegularExpressions;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using Welririx.Core;
using Welririx.Core.Business;
using Welririx.UI.Web;
using Welririx.UI.Web.Controls;
using Identity = Welririx.Resources.Identity;
using Welririx.CRM;
using Welririx.Resources;
using Welririx.Billing;
using Welririx.Core.Security;
#endregion

namespace Welririx.Billing
{
    /// <summary>
    /// ManageMoveInAccountApplet clas
    /// </summary>
    public partial class ManageMoveInAccountApplet : ChildVisualApplet
    {
        #region Result GetValidationMessage(string p_sMsgID, string p_sService, int p_MinMaxQty, StringBuilder p_sItemsErrorMessage)
        /*************************************************************************
        Description     :   Returns the message to be Displayed for Validation
        Parameter(s)    :   p_sMsgID,p_sService,p_MinMaxQty,
                            p_sItemsErrorMessage -string containing the failure message.
        Return value    :   Returns result of method passed.
        *************************************************************************/
        private Result GetValidationMessage(string p_sMsgID, string p_sService, int p_MinMaxQty, StringBuilder p_sItemsErrorMessage)
        {
            // Starts as success, so when ServerApplication.Strings is null the method returns
            // success without appending anything and the caller gets no text for this message.
            Result populateMessage = Result.Success;
            if (ServerApplication.Strings != null)
            {
                string sLocalString = NullDefault.StringDefault;
                // LoadLocalString fills sLocalString by reference with the localized template for
                // p_sMsgID; its result is folded into populateMessage, so a load failure is passed
                // back to the caller.
                populateMessage += ServerApplication.Strings.LoadLocalString(ref sLocalString, this, p_sMsgID);
                // A failed load, a null string or a string no longer than NullDefault.IntDefault
                // leaves the builder untouched.
                if (populateMessage.IsSuccess && sLocalString != null && sLocalString.Length > NullDefault.IntDefault)
                {
                    // The service name fills placeholder {0} and the quantity fills {1}: a
                    // template "{0} needs at least {1} items" with "Water" and 2 gives "Water
                    // needs at least 2 items". A template that refers to an index above 1 makes
                    // string.Format throw a FormatException.
                    sLocalString = string.Format(sLocalString, p_sService, p_MinMaxQty);
                    // The formatted text is appended as it is, braces included.
                    p_sItemsErrorMessage.Append(sLocalString);
                    // Each appended message ends with an HTML line break, so repeated calls on the
                    // same builder stack the messages one per line; "<BR>" has no braces, so
                    // AppendFormat writes it literally.
                    p_sItemsErrorMessage.AppendFormat("<BR>");
                }
            }
            return populateMessage;
        }
        #endregion
        #region Result SetEffectiveDate()
        /*************************************************************************
            Description     :   This method is used to set the Date the user moved in.
            Parameter(s)    :   None.
            Return value    :   Returns result of method passed.
        *************************************************************************/
        private Result SetEffectiveDate()
        {
            // Fills the seasonal From and To edit boxes with month and day only, taken from the
            // account contact held in CompList under m_ACCOUNTCONTACT.
            Result populateDate = Result.Success;
            IAccountContact objAccountContactTemp = CompList.GetByID(m_ACCOUNTCONTACT) as IAccountContact;
            if (objAccountContactTemp != null)
            {
                string sSeasonalEffectiveFromDate = NullDefault.StringDefault;
                 #region SeasonalEffectiveFromDate
                // The direct cast throws an InvalidCastException if a control with this ID exists
                // but is not an EditBox; a control that is not found gives null and sends the code
                // to the fallback below.
                EditBox eb = (EditBox)FindControl(m_SAEFFECTIVEFROMEditBox);
                // An unset date equal to NullDefault.DateTimeDefault leaves the text at
                // NullDefault.StringDefault, which is then written into the box.
                if (objAccountContactTemp.Contact.SeasonalEffectiveFrom != NullDefault.DateTimeDefault)
                {
                    // Month and day are zero-padded to two digits and joined by a slash, and the
                    // year is dropped: 5 March becomes "03/05" and 23 November becomes "11/23".
                    sSeasonalEffectiveFromDate = Converter.CastToString(objAccountContactTemp.Contact.SeasonalEffectiveFrom.Month).PadLeft(2, '0') + '/' + Converter.CastToString(objAccountContactTemp.Contact.SeasonalEffectiveFrom.Day).PadLeft(2, '0');
                }
                if (eb != null)
                {
                    eb.Text = sSeasonalEffectiveFromDate;
                }
                else if (GetControlValueContaining(m_SAEFFECTIVEFROMEditBox) != null)
                {
                    // Fallback used when FindControl does not find the box: the value is set
                    // through the containing-ID lookup, and only when that lookup already returns
                    // a non-null value; otherwise nothing is written and no error is raised.
                    populateDate += SetControlValueContaining(m_SAEFFECTIVEFROMEditBox, sSeasonalEffectiveFromDate);
                }
                #endregion
                // The To date is written only when the From step succeeded, so a failed fallback
                // set on the From box leaves the To box unchanged.
                if (populateDate.IsSuccess)
                {
                    string sSeasonalEffectiveToDate = NullDefault.StringDefault;
                     #region SeasonalEffectiveToDate
                    EditBox sa = (EditBox)FindControl(m_SAEFFECTIVETOEditBox);
                    if (objAccountContactTemp.Contact.SeasonalEffectiveTo != NullDefault.DateTimeDefault)
                    {
                        // Same MM/DD form as the From date, so 31 January gives "01/31".
                        sSeasonalEffectiveToDate = Converter.CastToString(objAccountContactTemp.Contact.SeasonalEffectiveTo.Month).PadLeft(2, '0') + '/' + Converter.CastToString(objAccountContactTemp.Contact.SeasonalEffectiveTo.Day).PadLeft(2, '0');
                    }
                    if (sa != null)
                    {
                        sa.Text = sSeasonalEffectiveToDate;
                    }
                    else if (GetControlValueContaining(m_SAEFFECTIVETOEditBox) != null)
                    {
                        populateDate += SetControlValueContaining(m_SAEFFECTIVETOEditBox, sSeasonalEffectiveToDate);
                    }
                    #endregion
                }
            }
            else
            {
                // Without the contact neither box is touched and an error result is returned.
                populateDate += new Result(this, ResultCodesApplet.NULLComponent, ResultSeverity.Error, "Could not retrieve the AccountContact object from complist in SetEffectiveDate().");
            }
            return populateDate;
        }
        #endregion
        #region private Result SwapBlankPage(string p_sDecoratorID)
        /*************************************************************************
            Description     :   This method is called to render/redner the blank page.
            Parameter(s)    :   
                        p_sDecoratorID - Represents the sidebar decorator ID.
            Return value    :   Returns result of method passed.
        *************************************************************************/
        private Result SwapBlankPage(string p_sDecoratorID)
        {
            Result sbPageResult = Result.Success;
            // All five swaps run even if an earlier one fails; each replaces one section under the
            // decorator with the blank control, and every result is added into the returned
            // result.
            sbPageResult += SwapView(p_sDecoratorID + m_SEARCHPARAMETERUserControl, PagePath + "/MoveInAccountBlank.ascx");
            sbPageResult += SwapView(p_sDecoratorID + m_CUSTOMERIDENTIFICATIONHEADINGUserControl, PagePath + "/MoveInAccountBlank.ascx");
            sbPageResult += SwapView(p_sDecoratorID + m_CUSTOMERIDENTIFICATIONUserControl, PagePath + "/MoveInAccountBlank.ascx");
            sbPageResult += SwapView(p_sDecoratorID + m_CONTACTINFORMATIONUserControl, PagePath + "/MoveInAccountBlank.ascx");
            sbPageResult += SwapView(p_sDecoratorID + m_SEARCHAREAUserControl, PagePath + "/MoveInAccountBlank.ascx");
            return sbPageResult;
        }
        #endregion
        #region private Result ValidateMoveInDate(ref bool p_bMoveInDate)
        /*************************************************************************
            Description     :   This method is called to validate the Move In Date
            Parameter(s)    :   
                        p_bMoveInDate - set to whether a move in date is present.
            Return value    :   Returns result of method passed.
        *************************************************************************/
        private Result ValidateMoveInDate(ref bool p_bMoveInDate)
        {
            Result validate = Result.Success;
            // When this lookup returns null the date counts as present, the flag is set to true
            // and no message is shown.
            object controlValue = GetControlValueContaining(m_MOVEINDATEEditBox);
            DateTime dMoveInDateBlankValue = NullDefault.DateTimeDefault;
            if (controlValue != null)
            {
                // The control value goes through Convert.ToDateTime and is compared with
                // NullDefault.DateTimeDefault, the value treated as blank; equal means no date. A
                // value that Convert.ToDateTime cannot convert throws rather than producing a
                // result.
                p_bMoveInDate = Convert.ToDateTime(controlValue) == dMoveInDateBlankValue ? false : true;
                if (!p_bMoveInDate)
                {
                    // The error message is tied to the decorated move-in date control name; the
                    // flag is already false and the message result is returned.
                    validate += DisplayMessage("RequiredMoveInDate", CmdShowMessageBox.MessageBoxType.Error, GetDecoratedName(m_MOVEINDATEEditBox));
                }
            }
            else
            {
                p_bMoveInDate = true;
            }
            return validate;
        }
        #endregion
        #region private Result ValidateContactName(ref bool p_bContactName)
        /*************************************************************************
           Description     :   This method is called to validate the ContactName
           Parameter(s)    :   
                       p_bContactName - set to whether a last name is present.
           Return value    :   Returns result of method passed.
        *************************************************************************/
        private Result ValidateContactName(ref bool p_bContactName)
        {
            Result validate = Result.Success;
            // Reads the same account contact as SetEffectiveDate; the flag is written only when
            // that contact exists.
            IAccountContact objAccountContactTemp = CompList.GetByID(m_ACCOUNTCONTACT) as IAccountContact;
            if (objAccountContactTemp != null)
            {
                // Only the trimmed last name is checked, so a last name made only of spaces counts
                // as missing.
                if (objAccountContactTemp.Identity.LastName.Trim().Length > 0)
                {
                    p_bContactName = true;
                }
                else
                {
                    p_bContactName = false;
                    // No control name is passed, so this message is not tied to a field.
                    validate += DisplayMessage("RequiredContactDetails", CmdShowMessageBox.MessageBoxType.Error, null);
                }
            }
            else
            {
                // A missing contact returns an error but leaves p_bContactName unchanged, so the
                // caller's starting value stands.
                validate += new Result(this, ResultCodesApplet.NULLComponent, ResultSeverity.Error, "Account Contact component is null in OnClickMoveInOwnerDone().");
            }
            return validate;
        }
        #endregion
        #region private Result ValidateContactEmail(ref bool p_bValidEmailID)
        /*************************************************************************
           Description     :   This method is called to validate the ContactEmail
           Parameter(s)    :   
                       p_bValidEmailID - set to false when the e-mail address is invalid.
           Return value    :   Returns result of method passed.
        *************************************************************************/
        private Result ValidateContactEmail(ref bool p_bValidEmailID)
        {
            // Only ever clears p_bValidEmailID and never sets it to true, so the caller must start
            // it at true for a valid address to pass.
            Result validate = Result.Success;
            IAccountContact objAccountContactTemp = CompList.GetByID(m_ACCOUNTCONTACT) as IAccountContact;
            if (objAccountContactTemp != null)
            {
                // EMail.IsAddressValid judges the contact's stored address; the message is tied to
                // the decorated ebCIEmail control.
                if (!EMail.IsAddressValid(objAccountContactTemp.Contact.EMailAddress))
                {
                    p_bValidEmailID = false;
                    validate += DisplayMessage("INVALIDEmailID", GetDecoratedName("ebCIEmail"));
                }
            }
            else
            {
                // As in ValidateContactName, a missing contact gives an error result and leaves
                // the flag as it was.
                validate += new Result(this, ResultCodesApplet.NULLComponent, ResultSeverity.Error, "Account Contact component is null in ValidateContactEmail().");
            }
            return validate;
        }
        #endregion
        #region private Result CheckToAddOrUpdateContactInformation(IAccountContact objAccountContact)
        /*************************************************************************
           Description     :   This method is called to check whether to add or 
           update contact information
           Parameter(s)    :   
                       objAccountContact - the account contact to check.
           Return value    :   Returns result of method passed.
        *************************************************************************/
        private Result CheckToAddOrUpdateContactInformation(IAccountContact objAccountContact)
        {
            Result contact = Result.Success;
            // Only keys above 1 are checked against the stored contact; keys 0 and 1 pass through
            // unchanged.
            if (objAccountContact.Contact.ContactKey > 1)
            {
                // A fresh contact component is loaded by the same key so that the saved address
                // can be compared with the edited one.
                IContact objContactTemp = NewComponent<IContact>();
                objContactTemp.ContactKey = objAccountContact.Contact.ContactKey;
                contact = objContactTemp.Load();
                // Addresses are compared with all spaces removed and case ignored, so "12 Main St"
                // and "12main st" count as equal and the key is kept.
                if ((contact.IsSuccess) && (string.Compare(objAccountContact.Contact.GetAddressString().Replace(" ", ""),
                    objContactTemp.GetAddressString().Replace(" ", ""), true) != 0))
                {
                    // Any other difference resets the key to 0, which detaches the edited contact
                    // from the stored record; a failed load keeps the key and returns the failure.
                    objAccountContact.Contact.ContactKey = 0;
                }
            }
            return contact;
        }
        #endregion
        #region private Result RenderAddressSection(IMoveInSetup p_objMoveInSetup, ref int p_row, ref bool p_bCanProceedFurther)
        /*************************************************************************
           Description     :   This method is called to render the Address Section.
           Parameter(s)    :   
                           p_objMoveInSetup - represents a MoveInSetup component.
                           p_row - number of rows.
                           p_bCanProceedFurther - represents whether can proceed further.
           Return value    :   Returns result of method passed.
        *************************************************************************/
        private Result RenderAddressSection(IMoveInSetup p_objMoveInSetup, ref int p_row, ref bool p_bCanProceedFurther)
        {
            Result addressSection = Result.Success;
            // When the setup hides the address section nothing is rendered and
            // p_bCanProceedFurther is left as it was.
            if (p_objMoveInSetup.ShowAddressSection)
            {
                string strAddress;
                IAccount objAccountTemp = CompList.GetByID(m_ACCOUNT) as IAccount;
                //render the address prompt
                if (objAccountTemp != null)
                {
                    #region TextTemplate Section
                    // The group area ID is the base name plus the row number, so row 2 gives
                    // m_MOVEINOWNERGroupArea + 2; if it is not found the method returns success
                    // with nothing rendered.
                    GroupArea groupArea = FindControl(m_MOVEINOWNERGroupArea + p_row) as GroupArea;
                    if (groupArea != null)
                    {
                        // Clearing first removes controls from an earlier render, so only the ones
                        // added below remain in the area.
                        groupArea.Controls.Clear();
                        DynamicGUI groupAreaDG = new DynamicGUI(groupArea);
                        if (groupAreaDG != null)
                        {
                            strAddress = NullDefault.StringDefault;
                            if (addressSection.IsSuccess)
                            {
                                // Fills strAddress with the account's address text; if this fails
                                // the label is skipped, but the template below is still added.
                                addressSection += objAccountTemp.Address.AsString(ref strAddress);
                            }
                            // The template is 760 wide and has one slot, {0}, which the address
                            // label added next fills.
                            addressSection += groupAreaDG.AddTextTemplate(m_ADDRESSSECTIONTextTemplate, "{0}", 760, DynamicGUI.ControlAlignment.Left, true);
                            if (addressSection.IsSuccess)
                            {
                                // SetParent makes the following label a child of this template so
                                // that it lands in slot {0}.
                                groupAreaDG.SetParent(m_ADDRESSSECTIONTextTemplate);
                                // The address is wrapped in bold tags inside the label text.
                                addressSection += groupAreaDG.AddLabel(m_ADDRESSLabel, "Service address is <B> " + strAddress + " </B>", NullDefault.StringDefault, true, DynamicGUI.ControlAlignment.Center, true, 0, m_ADDRESS, true);
                            }
                            if (addressSection.IsSuccess)
                            {
                                // Builder accounts skip the occupant listing and prompt and may
                                // always proceed; every other occupant value goes through
                                // RenderOccupantDetails with the same group area and row.
                                if (objAccountTemp.Occupant != "BUILDER")
                                {
                                    addressSection += RenderOccupantDetails(ref p_bCanProceedFurther, groupAreaDG, p_row);
                                }
                                else
                                {
                                    p_bCanProceedFurther = true;
                                }
                            }
                        }
                    }
                    #endregion
                }
                else
                {
                    addressSection += new Result(this, ResultCodesApplet.NULLComponent, ResultSeverity.Error, "Null Address object in RenderAddressSection().");
                }
            }
            return addressSection;
        }
        #endregion
        #region Result LoadHelpLinksForOccupant(DynamicGUI p_dgSearchParameter, MoveInHelpLines p_iMoveInLine, int p_iLabelStartFrom, string p_sTextTemplateID)
        /*************************************************************************
            Description     :   Load the Help links, using MoveInHelps.
            Parameter(s)    :   
            p_dgSearchParameter : The DynamicGUI object.
            p_iMoveInLine   : The  MoveInLine to load.
            p_iLabelStartFrom : The number of labels already in the text template.
            p_sTextTemplateID : The text template to fill.
            Return value    :   Returns result of method passed.
        *************************************************************************/
        private Result LoadHelpLinksForOccupant(DynamicGUI p_dgSearchParameter, MoveInHelpLines p_iMoveInLine, int p_iLabelStartFrom, string p_sTextTemplateID)
        {
            Result returnValue = Result.Success;
            // The help collection is created by its full type name; if that gives null, an error
            // result is returned and the template text is left as it was.
            IMoveInHelpCollection objMoveInHelpCollection = NewComponent("Welririx.Billing.MoveInHelpCollection", CurrentUser) as IMoveInHelpCollection;
            if (objMoveInHelpCollection != null)
            {
                 #region MoveInHelpLines
                // Loads only the help entries for the requested line.
                returnValue += objMoveInHelpCollection.LoadMoveInHelp(p_iMoveInLine);
                if (returnValue.IsSuccess)
                {
                    foreach (IMoveInHelp objMoveInHelp in objMoveInHelpCollection)
                    {
                        // The counter rises before each label, so after the loop it holds the
                        // labels already in the template plus one per help entry. Each label ID
                        // joins the help key and the knowledge base key with an underscore, giving
                        // each entry its own ID, and a click is routed to OnClickHelpLink.
                        p_iLabelStartFrom += 1;
                        //Do the Literals
                        returnValue += p_dgSearchParameter.AddLabel(m_MOVEINHELPLabel + objMoveInHelp.MoveInHelpKey + "_" + objMoveInHelp.KnowledgeBase.KnowledgeBaseKey, "<font color=Green>" + objMoveInHelp.HelpLinkText + "</font>", "OnClickHelpLink", true, DynamicGUI.ControlAlignment.Center, false, 0, "Help Link", true);
                    }
                }
                // A failed load or label add skips the template text update.
                if (returnValue.IsSuccess)
                {
                    StringBuilder sbMoveInHelp = new StringBuilder();
                    // Builds one placeholder per label, each followed by a space: with
                    // p_iLabelStartFrom at 2 and three help entries the count is 5 and the text
                    // becomes "{0} {1} {2} {3} {4} ". With no labels at all the text is empty.
                    for (int i = 0; i < p_iLabelStartFrom; i++)
                    {
                        sbMoveInHelp.Append("{" + i + "} ");
                    }
                    returnValue += p_dgSearchParameter.SetTextTemplateText(p_sTextTemplateID, Converter.CastToString(sbMoveInHelp));
                }
                #endregion
            }
            else
            {
                returnValue += new Result(this, ResultCodesApplet.NULLComponent, ResultSeverity.Error, "Null MoveInHelpCollection object in LoadHelpLinksForOccupant().");
            }
            return returnValue;
        }
        #endregion
        #region private Result RenderOccupantDetails(ref bool p_bCanProceedFurther, DynamicGUI p_dgOccupantDetail, int p_iGroupCount)
        /*************************************************************************
            Description     :   This method is called to render the Occupant Details
            Parameter(s)    :   
                            p_bCanProceedFurther - represents whether can proceed further.
                            p_dgOccupantDetail - represents DynamicGUI object.
                            p_iGroupCount - counter that represents number of groups.
            Return value    :   Returns result of method passed.
        *************************************************************************/
        private Result RenderOccupantDetails(ref bool p_bCanProceedFurther, DynamicGUI p_dgOccupantDetail, int p_iGroupCount)
        {
            Result getDetails = Result.Success;
            // The current account from CompList supplies the address whose accounts are listed.
            IAccount objAccountTemp = CompList.GetByID(m_ACCOUNT) as IAccount;
            if (objAccountTemp != null)
            {
                // A new account collection is loaded with the accounts at the current account's
                // address key, passing AccountStatus.Registration to the loader.
                IAccountCollection objAccountCollectionTemp = NewComponent(m_ACCOUNTSMoniker, CurrentUser) as IAccountCollection;
                if (getDetails.IsSuccess)
                {
                    getDetails += objAccountCollectionTemp.LoadAccountOnAddress(objAccountTemp.Address.AddressKey, NullDefault.StringDefault, AccountStatus.Registration);
                }
                if (getDetails.IsSuccess)
                {                           
                    // Name shown for an account: its trimmed responsible party, or its Customer
                    // value when that is blank.
                    var getResponsibleParty = new Func<IAccount, string>(acct => acct.CurrentResponsibleParty.ResponsibleParty.Trim().Length > 0 ? acct.CurrentResponsibleParty.ResponsibleParty.Trim() : acct.Customer);
                    // Looks up the same row's group area as RenderAddressSection; if it is
                    // missing, a failed-operation error is returned and nothing is listed or
                    // prompted.
                    GroupArea groupArea = FindControl(m_MOVEINOWNERGroupArea + p_iGroupCount) as GroupArea;
                    if (groupArea != null)
                    {
                        // Resets the shared counter; AddMoveInAccountTextTemplate numbers each
                        // bullet template from it and advances it, and the final value is handed
                        // on as the next free number.
                        iOccupantCount = 1;
                        //There is an account for this address
                        if (objAccountCollectionTemp.Count > 0)
                        {
                            IEnumerable<IAccount> accs = objAccountCollectionTemp.Cast<IAccount>();
                            // Only the first account's maximum owner and tenant counts choose
                            // between singular and plural wording for every group below.
                            var acc = accs.First(); // For MaximumOwnersAtAddress

                            #region renders builders text in message

                            // Six passes list accounts in a fixed order: builders, owners and
                            // tenants moving in, then builders, owners and tenants who are active.
                            // Accounts with any other status or occupant value are not listed.
                            var matchingAccounts = from a in accs
                                                   where a.Occupant == "BUILDER" && a.Status == AccountStatus.MovingIn
                                                   select a;

                            foreach (var account in matchingAccounts)
                            {
                                // Moving-in messages get the responsible party and the long date
                                // form of the move-in date.
                                getDetails += AddMoveInAccountTextTemplate(p_dgOccupantDetail, account, LoadLocalString("BuilderMovingIn", getResponsibleParty(account), account.MoveInDate.ToLongDateString()));
                                // A failure ends the current pass.
                                if (getDetails.HasFailed) break;
                            }

                            #endregion renders builders text in message
                            #region renders owners text in message

                            matchingAccounts = from a in accs
                                               where a.Occupant == "OWNER" && a.Status == AccountStatus.MovingIn
                                               select a;

                            foreach (var account in matchingAccounts)
                            {
                                // With MaximumOwnersAtAddress at 2 the key is ManyOwnersMovingIn;
                                // with 1 or less it is OneOwnerMovingIn.
                                getDetails += AddMoveInAccountTextTemplate(p_dgOccupantDetail, account, LoadLocalString(acc.MaximumOwnersAtAddress > 1 ? "ManyOwnersMovingIn" : "OneOwnerMovingIn", getResponsibleParty(account), account.MoveInDate.ToLongDateString()));
                                if (getDetails.HasFailed) break;
                            }

                            #endregion renders owners text in message
                            #region renders tenants text in message

                            matchingAccounts = from a in accs
                                               where a.Occupant == "TENANT" && a.Status == AccountStatus.MovingIn
                                               select a;

                            foreach (var account in matchingAccounts)
                            {
                                // Tenant wording follows MaximumTenantsAtAddress in the same way,
                                // so a maximum of 1 gives OneTenantMovingIn.
                                getDetails += AddMoveInAccountTextTemplate(p_dgOccupantDetail, account, LoadLocalString(acc.MaximumTenantsAtAddress > 1 ? "ManyTenantsMovingIn" : "OneTenantMovingIn", getResponsibleParty(account), account.MoveInDate.ToLongDateString()));
                                if (getDetails.HasFailed) break;
                            }

                            #endregion renders tenants text in message
                            #region render builders text in message

                            matchingAccounts = from a in accs
                                               where a.Occupant == "BUILDER" && a.Status == AccountStatus.Active
                                               select a;

                            foreach (var account in matchingAccounts)
                            {
                                // Active entries get only the responsible party, without a date.
                                getDetails += AddMoveInAccountTextTemplate(p_dgOccupantDetail, account, LoadLocalString("BuilderCurrent", getResponsibleParty(account)));
                                if (getDetails.HasFailed) break;
                            }

                            #endregion render builders text in message
                            #region render owners text in text line

                            matchingAccounts = from a in accs
                                               where a.Occupant == "OWNER" && a.Status == AccountStatus.Active
                                               select a;

                            foreach (var account in matchingAccounts)
                            {
                                // Owner wording again follows the first account's maximum, so 3
                                // gives ManyOwnersCurrently.
                                getDetails += AddMoveInAccountTextTemplate(p_dgOccupantDetail, account, LoadLocalString(acc.MaximumOwnersAtAddress > 1 ? "ManyOwnersCurrently" : "OneOwnerCurrently", getResponsibleParty(account)));
                                if (getDetails.HasFailed) break;
                            }

                            #endregion render owners text in text line
                            #region renders tenants text in message

                            matchingAccounts = from a in accs
                                               where a.Occupant == "TENANT" && a.Status == AccountStatus.Active
                                               select a;

                            foreach (var account in matchingAccounts)
                            {
                                getDetails += AddMoveInAccountTextTemplate(p_dgOccupantDetail, account, LoadLocalString(acc.MaximumTenantsAtAddress > 1 ? "ManyTenantsCurrently" : "OneTenantCurrently", getResponsibleParty(account)));
                                if (getDetails.HasFailed) break;
                            }

                            #endregion renders tenants text in message
                        }
                        // The occupant prompt is rendered next whether or not any accounts were
                        // listed. For example, one active owner and one moving-in tenant produce
                        // template 1 for the tenant (moving-in pass) and template 2 for the owner,
                        // and 3 is passed on.
                        if (getDetails.IsSuccess)
                        {
                            getDetails += RendersDefaultOccupant(ref p_bCanProceedFurther, p_dgOccupantDetail, p_iGroupCount, objAccountTemp, iOccupantCount);
                        }
                    }
                    else
                    {
                        getDetails += new Result(this, ResultCodesApplet.FAILEDOperation, ResultSeverity.Error, "GroupArea gaOccupantDetail not found in RenderOccupantDetails().");
                    }
                }
            }
            else
            {
                getDetails += new Result(this, ResultCodesApplet.NULLComponent, ResultSeverity.Error, "Null Account object in RenderOccupantDetails().");
            }
            return getDetails;
        }
        #endregion
        #region Result AddMoveInAccountTextTemplate(DynamicGUI groupArea, IAccount account, string bulletText)
        /*************************************************************************
         Description     :   Add TemplateText for MoveInAccount.
         Parameter(s)    :   
         Return value    :   Returns result of method passed.
         *************************************************************************/
        private Result AddMoveInAccountTextTemplate(DynamicGUI groupArea, IAccount account, string bulletText)
        {
            Result result = Result.Success;

            string sResponsibleParty = account.CurrentResponsibleParty.ResponsibleParty;
            sResponsibleParty = sResponsibleParty.Length == 0 ? account.Customer : sResponsibleParty;

            // Resetting to the default parent makes each new template a sibling directly under the
            // group area rather than nested inside the previous one.
            groupArea.SetToDefaultParent();
            // Template ID and position both come from iOccupantCount; after a bullet image, slot
            // {0} receives the text label and slot {1} the account number link.
            result += groupArea.AddTextTemplate(m_OCCUPANTDETAILSTextTemplate + iOccupantCount, "       {img:BulletImage.gif}{0} {1}", 700, false, 0, iOccupantCount);
            groupArea.SetParent(m_OCCUPANTDETAILSTextTemplate + iOccupantCount);
            // The text label's ID carries the account key, so each listed account gets its own
            // label.
            result += groupArea.AddLabel(m_TEXTLabel + account.AccountKey, bulletText, NullDefault.StringDefault, false, DynamicGUI.ControlAlignment.Left, false, 0, NullDefault.StringDefault);
            // The account number is shown as a link wired to OnClickAccountNumberLink.
            result += groupArea.AddLabel("lblTextAccount" + account.AccountKey, Converter.CastToString(account.Number), "OnClickAccountNumberLink", true, DynamicGUI.ControlAlignment.Left, false, 0, NullDefault.StringDefault, true);
            // Advancing the counter after adding keeps template IDs distinct across calls; a call
            // made without the reset in RenderOccupantDetails carries on from the previous number.
            iOccupantCount += 1;

            return result;
        }
        #endregion
        #region private Result RendersDefaultOccupant(ref bool p_bCanProceedFurther, DynamicGUI p_dgOccupantDetail, int p_iGroupCount, IAccount p_objAccountTemp, int p_iOccupantCount)
        /*************************************************************************
            Description     :   This method is called to render the Defaults for Occupant.
            Parameter(s)    :   
                            p_bCanProceedFurther - represents whether can proceed further.
                            p_dgOccupantDetail - represents Dynamic Gui object.
                            p_iGroupCount - Represents a counter for group.
                            p_objAccountTemp - represents an account.
            Return value    :   Returns result of method passed.
        *************************************************************************/
        private Result RendersDefaultOccupant(ref bool p_bCanProceedFurther, DynamicGUI p_dgOccupantDetail, int p_iGroupCount, IAccount p_objAccountTemp, int p_iOccupantCount)
        {
            Result renderOccupant = Result.Success;
            if (renderOccupant.IsSuccess)
            {
                // RenderOccupantPrompt renders the tenant-or-owner choice using the next free
                // occupant number and reports the chosen occupant through strOccupant.
                string strOccupant = NullDefault.StringDefault;
                //No one is currently moving in - Prompt for tenant or owner
                renderOccupant += RenderOccupantPrompt(p_dgOccupantDetail, p_objAccountTemp.Address.AddressKey, p_iOccupantCount, out strOccupant);
                if (renderOccupant.IsSuccess)
                {
                    // Only TENANT and OWNER lead further; any other value renders nothing more and
                    // leaves p_bCanProceedFurther as it was.
                    if (strOccupant == "TENANT")   //This is a tenant moving into into address
                    {
                        renderOccupant += RenderTenantMovingIn(p_objAccountTemp.Address.AddressKey, ref p_bCanProceedFurther);
                        if (renderOccupant.IsSuccess)
                        {
                            if (p_bCanProceedFurther)
                            {
                                // The account's Occupant becomes TENANT only when the tenant
                                // checks let the move-in proceed.
                                p_objAccountTemp.Occupant = "TENANT";
                            }
                        }
                    }
                    else if (strOccupant == "OWNER") //This is an owner moving into into address
                    {
                        renderOccupant += RenderOwnerMovingIn(p_objAccountTemp.Address.AddressKey, ref p_bCanProceedFurther);
                        if (renderOccupant.IsSuccess)
                        {
                            if (p_bCanProceedFurther)
                            {
                                // Likewise the Occupant becomes OWNER only when the owner path
                                // allows proceeding.
                                p_objAccountTemp.Occupant = "OWNER";
                            }
                        }
                    }
                }
            }
            return renderOccupant;
        }
        #endregion
        #region private Result RenderTenantMovingIn(int p_iAddressKey, ref bool p_bCanProceedFurther)
        /*************************************************************************
            Description     :   This method is called to render the Tenant MOving In
            Parameter(s)    :   
                            p_iAddressKey - Represents address key number.
                            p_bCanProceedFurther - Represents whether to proceed further.
            Return value    :   Returns result of method passed.
        *************************************************************************/
        private Result RenderTenantMovingIn(int p_iAddressKey, ref bool p_bCanProceedFurther)
        {
            Result manageTenant = Result.Success;
            #region create code for tenant moving in section
            IAccountCollection objAccountCollectionTemp = NewComponent(m_ACCOUNTSMoniker, CurrentUser) as IAccountCollection;
            // Loads the accounts at the address; a failure here or in the maximum lookup returns
            // before anything is rendered.
            manageTenant += objAccountCollectionTemp.LoadAccountOnAddress(p_iAddressKey, NullDefault.StringDefault, AccountStatus.Registration);
            IAccount objBillingGeneratedResidentLots = ServerApplication.NewComponent<IAccount>();
            int iMaximumOwnersAtAddress;
            int iMaximumTenantsAtAddress;
            // Gets the per-address maximum numbers of owners and tenants, using a component
            // created only for this lookup.
            manageTenant += objBillingGeneratedResidentLots.GetMaxOwnersAndTenantsAtAddress(p_iAddressKey, out iMaximumOwnersAtAddress, out iMaximumTenantsAtAddress);
            // An address that allows more than one owner or more than one tenant bypasses the
            // single-occupancy checks below: maxima of 1 and 2 make this true, 1 and 1 make it
            // false.
            bool bIsBGAddress = ((iMaximumOwnersAtAddress > 1) || (iMaximumTenantsAtAddress > 1));
            if (manageTenant.HasFailed) return manageTenant;
            // Entered when accounts exist or the address allows several occupants; a
            // single-occupancy address with no accounts goes to the no-owner branch at the end.
            if (objAccountCollectionTemp.Count > 0 || bIsBGAddress)
            {
                bool bTenantExistsAtAddress = NullDefault.BoolDefault;
                bool bOwnerExistsAtAddress = NullDefault.BoolDefault;
                #region check Tenant and owner exists
                foreach (IAccount objAccount in objAccountCollectionTemp)
                {
                    // Only a moving-in tenant counts as an existing tenant; an active tenant does
                    // not set this flag.
                    if (objAccount.Status == AccountStatus.MovingIn && objAccount.Occupant.Equals("TENANT"))
                    {
                        bTenantExistsAtAddress = true; //Moving-in tenant
                    }
                    else
                    {
                        // An owner counts when moving in, active or in Letter status.
                        if (objAccount.Status == AccountStatus.MovingIn
                            || objAccount.Status == AccountStatus.Active
                            || objAccount.Status == AccountStatus.Letter)
                        {
                            if (objAccount.Occupant.Equals("OWNER"))
                            {
                                bOwnerExistsAtAddress = true;// active owner
                            }
                        }
                    }
                }
                #endregion
                #region check owner and tenant exists or not
                // On a single-occupancy address a tenant already moving in blocks this move-in:
                // the second-tenant message is shown, proceeding is refused and the Done action is
                // saved as CLOSE.
                if (bTenantExistsAtAddress && !bIsBGAddress)
                {
                    // The value 2 selects group area m_MOVEINOWNERGroupArea + 2, the same one that
                    // the other message renderers use.
                    int iGroupCount_SecondTenantMessage = 2; //It is a select case parameter, so it doesn't matters
                    manageTenant += RenderSecondTenantMessage(iGroupCount_SecondTenantMessage);
                    if (manageTenant.IsSuccess)
                    {
                        p_bCanProceedFurther = false;
                        SaveStateValue(m_SVDONEButtonAction, "CLOSE");
                    }
                }
                // With no owner the no-owner message is shown; if both conditions hold, this one
                // runs second and, because each renderer clears group area 2, its message is the
                // one that stays.
                if (!bOwnerExistsAtAddress && !bIsBGAddress)
                {
                    manageTenant += RenderNoOwnerExistsOrMovingInMessage();
                    if (manageTenant.IsSuccess)
                    {
                        p_bCanProceedFurther = false;
                        SaveStateValue(m_SVDONEButtonAction, "CLOSE");
                    }
                }
                // Tenant services are loaded only when an owner exists and no tenant is moving in,
                // or on any multi-occupancy address; LoadMoveInTenantServices receives
                // p_bCanProceedFurther by reference. For example, a single-occupancy address with
                // an active owner and no tenant reaches this call.
                if ((bOwnerExistsAtAddress && !bTenantExistsAtAddress) || bIsBGAddress)
                {
                    //Render the text block line 1 and move in button
                    manageTenant += LoadMoveInTenantServices(ref p_bCanProceedFurther);
                }
                else
                {
                    // Every other case replaces the UCCDirectDebit section with the blank control.
                    manageTenant += SwapView("UCCDirectDebit", PagePath + "/MoveInAccountBlank.ascx");
                }
                #endregion
            }
            else
            {
                // No accounts on a single-occupancy address means no owner either, so the move-in
                // is blocked in the same way and the Done action is saved as CLOSE.
                manageTenant += RenderNoOwnerExistsOrMovingInMessage();
                if (manageTenant.IsSuccess)
                {
                    manageTenant += SwapView("UCCDirectDebit", PagePath + "/MoveInAccountBlank.ascx");
                }
                if (manageTenant.IsSuccess)
                {
                    p_bCanProceedFurther = false;
                    SaveStateValue(m_SVDONEButtonAction, "CLOSE");
                }
            }
            #endregion
            return manageTenant;
        }
        #endregion
        #region private Result RenderPermitNotFoundOrNoCOOMessage()
        /*************************************************************************
                Description     :   This method is called to Permit Not Found Or No COO Message
                            will be displayed
                Parameter(s)    :   None.
                Return value    :   Returns result of method passed.
            *************************************************************************/
        private Result RenderPermitNotFoundOrNoCOOMessage() 
        {
            Result permitNotFound = Result.Success;
            // The group area container is swapped in first so that the group area looked up next
            // can be found; the rest runs only if the swap succeeded.
            permitNotFound += SwapView("uccContainsGroupArea", PagePath + "/MoveInAccountGroupArea.ascx");
            if (permitNotFound.IsSuccess)
            {
                #region TextTemplate Section
                // Group area 2 is used, as in the other message renderers; the direct cast throws
                // if the control found is not a GroupArea, and a missing one returns success with
                // no message.
                GroupArea groupArea = (GroupArea)FindControl(m_MOVEINOWNERGroupArea + 2);
                if (groupArea != null)
                {
                    groupArea.Controls.Clear();
                    DynamicGUI groupAreaDG = new DynamicGUI(groupArea);
                    if (groupAreaDG != null)
                    {
                        groupAreaDG.SetToDefaultParent();
                        permitNotFound += groupAreaDG.AddTextTemplate(m_OCCUPANTMESSAGETextTemplate, "{0}", 760, DynamicGUI.ControlAlignment.Left, true);
                        if (permitNotFound.IsSuccess)
                        {
                            groupAreaDG.SetParent(m_OCCUPANTMESSAGETextTemplate);
                            // The message text is fixed here rather than loaded from MoveInSetup.
                            permitNotFound += groupAreaDG.AddLabel(m_OCCUPANTMESSAGELabel, "Welririx8 does not allow the creation of an Owner account at the address because the Building Permit Application does not exist or the Permit has no COO", NullDefault.StringDefault, true, DynamicGUI.ControlAlignment.Center, false, 0, NullDefault.StringDefault, true);
                        }
                    }
                }
                #endregion
            }
            return permitNotFound;
        }
        #endregion
        #region Result RenderNoOwnerExistsOrMovingInMessage()
        /*************************************************************************
        Description     :   This method is called to display NoOwnerExistsOrMovingInMessage
        Parameter(s)    :   None
        Return value    :   Returns result of method passed.
        *************************************************************************/
        private Result RenderNoOwnerExistsOrMovingInMessage()
        {
            Result noOwnerExists = Result.Success;
            noOwnerExists += SwapView("uccContainsGroupArea", PagePath + "/MoveInAccountGroupArea.ascx");
            if (noOwnerExists.IsSuccess)
            {
                #region Group Area Section
                // The message text comes from the MoveInSetup component in CompList; without it an
                // error result is returned and nothing is rendered.
                IMoveInSetup objMoveInSetupTemp = CompList.GetByID(m_MOVEINSETUP) as IMoveInSetup;
                if (objMoveInSetupTemp != null)
                {
                    #region TextTemplate Section
                    GroupArea groupArea = (GroupArea)FindControl(m_MOVEINOWNERGroupArea + 2);
                    if (groupArea != null)
                    {
                        groupArea.Controls.Clear();
                        DynamicGUI groupAreaDG = new DynamicGUI(groupArea);
                        if (groupAreaDG != null)
                        {
                            groupAreaDG.SetToDefaultParent();
                            noOwnerExists += groupAreaDG.AddTextTemplate(m_OCCUPANTMESSAGETextTemplate, "{0}", 760, DynamicGUI.ControlAlignment.Left, true);
                            if (noOwnerExists.IsSuccess)
                            {
                                groupAreaDG.SetParent(m_OCCUPANTMESSAGETextTemplate);
                                // TenantNoOwnerMessage.Text fills the template's single slot.
                                noOwnerExists += groupAreaDG.AddLabel(m_OCCUPANTMESSAGELabel, objMoveInSetupTemp.TenantNoOwnerMessage.Text, NullDefault.StringDefault, true, DynamicGUI.ControlAlignment.Center, false, 0, NullDefault.StringDefault, true);
                            }
                        }
                    }
                    #endregion
                }
                else
                {
                    noOwnerExists += new Result(this, ResultCodesApplet.FAILEDOperation, ResultSeverity.Error, "GroupArea not found in RenderNoOwnerExistsOrMovingInMessage().");
                }
                #endregion
            }
            return noOwnerExists;
        }
        #endregion
        #region private Result RenderSecondTenantMessage(int p_iGroupCount)
        /*************************************************************************
        Description     :   This method is called to display a message that states there is already a tenant at address.
        Parameter(s)    :   p_iGroupCount - Group counter
        Return value    :   Returns result of method passed.
        *************************************************************************/
        private Result RenderSecondTenantMessage(int p_iGroupCount)
        {
            Result tenantMessage = Result.Success;
            // The steps below run even if this swap fails, since the lookups that follow do not
            // check its result.
            tenantMessage += SwapView("uccContainsGroupArea", PagePath + "/MoveInAccountGroupArea.ascx");
            IMoveInSetup objMoveInSetupTemp = CompList.GetByID(m_MOVEINSETUP) as IMoveInSetup;
            if (objMoveInSetupTemp != null)
            {
                #region TextTemplate Section
                // The group count picks the group area; RenderTenantMovingIn passes 2.
                GroupArea groupArea = FindControl(m_MOVEINOWNERGroupArea + p_iGroupCount) as GroupArea;
                if (groupArea != null)
                {
                    groupArea.Controls.Clear();
                    DynamicGUI groupAreaDG = new DynamicGUI(groupArea);
                    if (groupAreaDG != null)
                    {
                        groupAreaDG.SetToDefaultParent();
                        tenantMessage += groupAreaDG.AddTextTemplate(m_OCCUPANTMESSAGETextTemplate, "{0}", 760, DynamicGUI.ControlAlignment.Left, true);
                        if (tenantMessage.IsSuccess)
                        {
                            groupAreaDG.SetParent(m_OCCUPANTMESSAGETextTemplate);
                            // The text comes from MoveInSetup.SecondTenantMessage.
                            tenantMessage += groupAreaDG.AddLabel(m_OCCUPANTMESSAGELabel, objMoveInSetupTemp.SecondTenantMessage.Text, NullDefault.StringDefault, true, DynamicGUI.ControlAlignment.Center, false, 0, NullDefault.StringDefault, true);
                        }
                    }
                }
                #endregion
            }
            else
            {
                tenantMessage += new Result(this, ResultCodesApplet.NULLComponent, ResultSeverity.Error, "Null MoveInSetup object in RenderSecondTenantMessage().");
            }
            return tenantMessage;
        }
        #endregion
        #region private Result RenderNoServicesMessage(int p_iGroupCount)
        /*************************************************************************
          Description     :   This method display a message that there
           is no service available at this address.
          Parameter(s)    :   Group counter
          Return value    :   Returns result of method passed.
        *************************************************************************/
        private Result RenderNoServicesMessage(int p_iGroupCount)
        {
            Result noServiceMessage = Result.Success;
            noServiceMessage += SwapView("uccContainsGroupArea", PagePath + "/MoveInAccountGroupArea.ascx"); //Load the section of the screen that contains GroupArea dynamically
            #region TextTemplate Section
            // A missing group area returns only the swap result, with no message and no error.
            GroupArea groupArea = FindControl(m_MOVEINOWNERGroupArea + p_iGroupCount) as GroupArea;
            if (groupArea != null)
            {
                groupArea.Controls.Clear();
                DynamicGUI groupAreaDG = new DynamicGUI(groupArea);
                if (groupAreaDG != null)
                {
                    groupAreaDG.SetToDefaultParent();
                    noServiceMessage += groupAreaDG.AddTextTemplate(m_OCCUPANTMESSAGETextTemplate, "{0}", 760, DynamicGUI.ControlAlignment.Left, true);
                    if (noServiceMessage.IsSuccess)
                    {
                        groupAreaDG.SetParent(m_OCCUPANTMESSAGETextTemplate);
                        // Fixed message text; no MoveInSetup lookup is needed for this message.
                        noServiceMessage += groupAreaDG.AddLabel(m_OCCUPANTMESSAGELabel, "Account cannot be created because no service available at this address.", NullDefault.StringDefault, true, DynamicGUI.ControlAlignment.Center, false, 0, NullDefault.StringDefault, true);
                    }
                }
            }
            #endregion
            return noServiceMessage;
        }
        #endregion
    }
}
