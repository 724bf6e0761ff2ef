/*
 * Runs the customer-identification step of the move-in applet. LoadSearchGrid runs the configured
 * customer searches and fills the search-option grid. LoadContactComponent turns the selected grid
 * row into a loaded IAccountContact, copying the account address onto the contact when the two
 * match. The heading and help-link builders, alert and comment loaders fill page areas by swapping
 * user controls in and adding labels to a DynamicGUI. Every method returns a Result built with +=,
 * and most later steps run only while that Result is still IsSuccess.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Text;
using System.Web.UI;

using Welririx.Core;
using Welririx.Core.Business;
using Welririx.Core.Data;
using Welririx.Resources;
using Welririx.UI.Web;
using Welririx.UI.Web.Controls;

using GroupArea = Welririx.UI.Web.Controls.GroupArea;
using Welririx.Property;

namespace Welririx.Billing
{
    public partial class ManageMoveInAccountApplet : ChildVisualApplet
    {
        #region "Private Methods"
        /// <summary>
        /// Reads the state of the same search-option grid that LoadSearchGrid fills and loads the
        /// selected customer into p_objAccountContact. An existing account contact is loaded by
        /// key. Otherwise the identity and contact are loaded one at a time from the row's key
        /// columns. A missing grid state or an empty selection gives an error Result.
        /// </summary>
        private Result LoadContactComponent(ref IAccountContact p_objAccountContact)
        {
            Result l_objResult = Result.Success;
            GridState l_objGrid = this.GetControlValueContaining(m_SEARCHOPTIONGrid) as GridState;
            if (l_objGrid != null)
            {
                if (l_objGrid.SelectedRows.Count > 0)
                {
                    // Rows.Find looks the row up by the grid's SelectedKey, so the table needs a
                    // primary key that matches that key. Keys of 0 or 1 take the else branch,
                    // which loads identity and contact on their own.
                    int l_iAccountContactKey = Converter.CastToInt(l_objGrid.Data.Table.Rows.Find(l_objGrid.SelectedKey)["gcAccountContactKey"]);
                    // AccountContactKey > 1 if Customer is contact.
                    if (l_iAccountContactKey > 1)
                    {
                        p_objAccountContact.AccountContactKey = l_iAccountContactKey;
                        l_objResult += p_objAccountContact.LoadByKey();
                        if (l_objResult.IsSuccess)
                        {
                            // Entitlement fields are set up only after LoadByKey has succeeded.
                            l_objResult += p_objAccountContact.InitializeEntitlementFields();
                        }
                    }
                    else
                    {
                        p_objAccountContact.Identity.IdentityKey = Converter.CastToInt(l_objGrid.Data.Table.Rows.Find(l_objGrid.SelectedKey)["gcContactIdentityKey"]);
                        l_objResult += p_objAccountContact.Identity.LoadByKey();
                        if (l_objResult.IsSuccess)
                        {
                            // The contact is loaded only when the identity loaded, so a failed
                            // identity load leaves the contact untouched.
                            p_objAccountContact.Contact.ContactKey = Converter.CastToInt(l_objGrid.Data.Table.Rows.Find(l_objGrid.SelectedKey)["gcContactKey"]);
                            l_objResult += p_objAccountContact.Contact.LoadByKey();
                        }
                    }
                    // Check if Contact Information is different from Account Address
                    if (l_objResult.IsSuccess)
                    {
                        Boolean l_bIsDifferent = true;
                        // A contact key of 1 or less skips the address comparison, so its address
                        // is left as loaded.
                        if (p_objAccountContact.Contact.ContactKey > 1)
                        {
                            // With an account key of 1 or less there is no account address to
                            // compare against. The flag is set to false, which makes the account
                            // address get copied onto the contact.
                            if (p_objAccountContact.Account.AccountKey > 1)
                            {
                                l_objResult += p_objAccountContact.Contact.IsAddressDifferent(ref l_bIsDifferent, p_objAccountContact.Account.Address);
                            }
                            else
                            {
                                l_bIsDifferent = false;
                            }
                            if (l_objResult.IsSuccess && !l_bIsDifferent)
                            {
                                // Runs only when the addresses are judged not different.
                                l_objResult += this.SetsContactInformationAddress(ref p_objAccountContact);
                            }
                        }
                    }
                }
                else
                {
                    l_objResult += new Result(this, ResultCodesApplet.FAILEDLoad, ResultSeverity.Error, "Unable to retrive the selected row in LoadContactComponent().");
                }
            }
            else
            {
                l_objResult += new Result(this, ResultCodesApplet.NULLGridState, ResultSeverity.Error, "NULL Search Option GridState in LoadContactComponent().");
            }
            return l_objResult;
        }
        /// <summary>
        /// Overwrites the contact's address fields with the address of the account held in CompList
        /// under m_ACCOUNT. That account is not p_objAccountContact.Account. The street is split
        /// into two contact lines, and city, state and zip come from GetAddressAttributes. A
        /// missing account component gives an error Result.
        /// </summary>
        private Result SetsContactInformationAddress(ref IAccountContact p_objAccountContact)
        {
            Result l_objResult = Result.Success;
            IAccount l_objAccount = this.CompList.GetByID(m_ACCOUNT) as IAccount;
            if (l_objAccount != null)
            {
                if (l_objResult.IsSuccess)
                {
                    string l_sLine1 = NullDefault.StringDefault;
                    string l_sLine2 = NullDefault.StringDefault;
                    l_objResult += l_objAccount.Address.ConvertStreetToContactStrings(ref l_sLine1, ref l_sLine2);
                    if (l_objResult.IsSuccess)
                    {
                        string l_sCity = NullDefault.StringDefault;
                        string l_sState = NullDefault.StringDefault;
                        string l_sZip = NullDefault.StringDefault;
                        l_objResult += this.GetAddressAttributes(l_objAccount.Address, out l_sCity, out l_sState, out l_sZip);
                        if (l_objResult.IsSuccess)
                        {
                            // The contact fields are written only after both conversions succeed,
                            // so a failure leaves the old contact address in place. Country is
                            // always reset to the default string.
                            p_objAccountContact.Contact.AddressLine1 = l_sLine1;
                            p_objAccountContact.Contact.AddressLine2 = l_sLine2;
                            p_objAccountContact.Contact.City = l_sCity;
                            p_objAccountContact.Contact.State = l_sState;
                            p_objAccountContact.Contact.PostalCode = l_sZip;
                            p_objAccountContact.Contact.Country = NullDefault.StringDefault;
                        }
                    }
                }
            }
            else
            {
                l_objResult += new Result(this, ResultCodesApplet.NULLComponent, ResultSeverity.Error, "Null Accountobject in SetsContactInformationAddress().");
            }
            return l_objResult;
        }

        ///////////////////////////////////////////////////////////////////////////////
        // Generic method to get the Particular City, State and ZIP from Address
        ///////////////////////////////////////////////////////////////////////////////
        private Result GetAddressAttributes(IAddress p_objAddress, out string p_sCity, out string p_sState, out string p_sZip)
        {
            // Fills city, state and zip from the address's loaded fields, picking the field names
            // by AddressType.
            Result l_objResult = Result.Success;

            // The out values are set to defaults first, so callers still get defined strings when
            // the load fails or the type is not matched.
            p_sCity = NullDefault.StringDefault;
            p_sState = NullDefault.StringDefault;
            p_sZip = NullDefault.StringDefault;

            AddressFields l_objAddressFields = new AddressFields();

            l_objResult += p_objAddress.LoadAddressFields(ref l_objAddressFields);

            if (l_objResult.IsSuccess)
            {
                // Example: a "CAAddress" returns Province as state and PostalCode as zip, while
                // "GBAddress" uses Town, County and PostCode. "ZAAddress" sets only the city. Any
                // unlisted type leaves all three at their defaults.
                switch (l_objAddressFields.AddressType)
                {
                    case "USAddress":
                        p_sCity = l_objAddressFields.City;
                        p_sState = l_objAddressFields.State;
                        p_sZip = l_objAddressFields.ZIP;
                        break;
                    case "CAAddress":
                        p_sCity = l_objAddressFields.City;
                        p_sState = l_objAddressFields.Province;
                        p_sZip = l_objAddressFields.PostalCode;
                        break;
                    case "GBAddress":
                        p_sCity = l_objAddressFields.Town;
                        p_sState = l_objAddressFields.County;
                        p_sZip = l_objAddressFields.PostCode;
                        break;
                    case "AUAddress":
                    case "NZAddress":
                        p_sCity = l_objAddressFields.Suburb;
                        p_sState = l_objAddressFields.State;
                        p_sZip = l_objAddressFields.PostalCode;
                        break;
                    case "ZAAddress":
                        p_sCity = l_objAddressFields.TownShip;
                        break;
                    case "JPAddress":
                        p_sCity = l_objAddressFields.CityName;
                        p_sState = l_objAddressFields.State;
                        p_sZip = l_objAddressFields.PostalCode;
                        break;
                    default:
                        break;
                }
            }

            return l_objResult;
        }

        /// <summary>
        /// Rebuilds the contact-information heading as a 760-wide text template. It holds a bold
        /// title label followed by the help links. If the group area is not found, nothing is built
        /// and Success is returned.
        /// </summary>
        private Result LoadContactInformationHelpLinks()
        {
            Result l_objResult = Result.Success;
            GroupArea l_oCustomerHeadingGroupArea = (GroupArea)FindControl("gaContactInformationHeading");
            if (l_oCustomerHeadingGroupArea != null)
            {
                // The old children are cleared first so that calling this again does not duplicate
                // the labels.
                l_oCustomerHeadingGroupArea.Controls.Clear();
                DynamicGUI l_dgSearchParameter = new DynamicGUI(l_oCustomerHeadingGroupArea);
                if (l_dgSearchParameter != null)
                {
                    l_dgSearchParameter.SetToDefaultParent();
                    l_objResult += l_dgSearchParameter.AddTextTemplate(m_CONTACTINFORMATIONTextTemplate, NullDefault.StringDefault, 760, DynamicGUI.ControlAlignment.Left, true);
                    if (l_objResult.IsSuccess)
                    {
                        // "{0}" shows only the template's first child, the title. LoadHelpLinks
                        // later replaces this text with one placeholder per child.
                        l_objResult += l_dgSearchParameter.SetTextTemplateText(m_CONTACTINFORMATIONTextTemplate, "{0}");
                    }
                    if (l_objResult.IsSuccess)
                    {
                        l_dgSearchParameter.SetParent(m_CONTACTINFORMATIONTextTemplate);
                        l_objResult += l_dgSearchParameter.AddLabel(m_CONTACTINFORMATIONTITLELabel, "<B>" + "CONTACT INFORMATION" + "</B>", NullDefault.StringDefault, true,
                            DynamicGUI.ControlAlignment.Middle, true, 0, NullDefault.StringDefault, true);

                        if (l_objResult.IsSuccess)
                        {
                            // The count starts at 1 because the title label already takes
                            // placeholder {0}.
                            l_objResult += this.LoadHelpLinks(l_dgSearchParameter, MoveInHelpLines.ContactInformationHelp, 1, m_CONTACTINFORMATIONTextTemplate);
                        }
                    }
                }
            }

            return l_objResult;
        }

        /// <summary>
        /// Fills the alerts slot next to the title edit box. The slot is keyed by that box's
        /// decorator ID plus m_CIALERTSUserControl. The alerts control is swapped in only when
        /// alerts are requested and the identity has any, and then one bullet label is added for
        /// each alert currently in effect. When no label ends up added, the slot is set to the
        /// blank view.
        /// </summary>
        private Result LoadCustomerIdentificationAlerts(bool p_bShowAlerts)
        {
            Result l_objResult = Result.Success;
            int l_iTotalAlert = NullDefault.IntDefault;

            String l_sDecoratorID = NullDefault.StringDefault;
            l_objResult += this.GetDecoratorID(m_TITLEEditBox, out l_sDecoratorID);

            if (p_bShowAlerts)
            {
                IAccountContact l_objAccountContact = this.CompList.GetByID(m_ACCOUNTCONTACT) as IAccountContact;
                if (l_objAccountContact != null)
                {
                    if (l_objAccountContact.Identity.Alerts.Count > 0)
                    {
                        // The alerts control is swapped in before its group area is looked up,
                        // because the area is searched for only after this swap.
                        l_objResult += this.SwapView(l_sDecoratorID + m_CIALERTSUserControl, this.PagePath + "/MoveInAccountCIAlerts.ascx");
                        if (l_objResult.IsSuccess)
                        {
                            // Get CI Alerts Group Area                      
                            GroupArea l_objgaCIAlerts = this.FindControl(m_CIALERTSGroupArea) as GroupArea;

                            if (l_objgaCIAlerts != null)
                            {
                                // Load to dynamic GUI
                                DynamicGUI l_dgCIAlerts = new DynamicGUI(l_objgaCIAlerts);
                                if (l_dgCIAlerts != null)
                                {
                                    foreach (IIdentityAlert l_objIdentityAlert in l_objAccountContact.Identity.Alerts)
                                    {
                                        // An alert counts only if it has an effective date (not
                                        // the default) that is today or earlier.
                                        if (l_objIdentityAlert.EffectiveDate.Date <= ServerApplication.GetDateToday().Date &&
                                            l_objIdentityAlert.EffectiveDate != NullDefault.DateTimeDefault)
                                        {
                                            // An alert with an expiry date before today is
                                            // skipped. One expiring today is still shown, and one
                                            // with no expiry date (the default value) never
                                            // expires here.
                                            if (!(l_objIdentityAlert.ExpireDate == NullDefault.DateTimeDefault) &&
                                                !(l_objIdentityAlert.ExpireDate.Date >= ServerApplication.GetDateToday().Date))
                                            {
                                                continue;
                                            }
                                            // The label IDs take the running count as a suffix (0,
                                            // 1, 2, ...) so each one is unique. The text is the
                                            // bullet image from the app path, then the alert
                                            // definition text, " - " and the appended alert text.
                                            l_objResult += l_dgCIAlerts.AddLabel(m_ALERTTEXTLabel + l_iTotalAlert, "<IMG src = '" + this.VContext.AppPath +
                                                "\\Client\\Images\\BulletImage.gif'>&nbsp;&nbsp;&nbsp;&nbsp;" + l_objIdentityAlert.AlertDefinition.Text + " - " +
                                                l_objIdentityAlert.AppendedAlertText, NullDefault.StringDefault, true, DynamicGUI.ControlAlignment.Middle, true,
                                                0, NullDefault.StringDefault, true);

                                            l_iTotalAlert++;
                                        }
                                    }
                                }
                            }
                            else
                            {
                                // The alerts control was swapped in, but its group area could not
                                // be found.
                                l_objResult += new Result(this, ResultCodesApplet.FAILEDOperation, ResultSeverity.Error, "objCIAlerts not found in LoadCustomerIdentificationAlerts().");
                            }
                        }
                    }
                }
                else
                {
                    l_objResult += new Result(this, ResultCodesApplet.NULLComponent, ResultSeverity.Error, "Null AccountContact in LoadCustomerIdentificationAlerts().");
                }
            }
            // This covers alerts turned off, an identity with no alerts, and every alert being
            // filtered out. In each case the slot, including one just given the alerts control,
            // falls back to the blank view. It does not do so once the Result has failed.
            if (l_iTotalAlert < 1 && l_objResult.IsSuccess)
            {
                l_objResult += this.SwapView(l_sDecoratorID + m_CIALERTSUserControl, this.PagePath + "/MoveInAccountBlank.ascx");
            }
            return l_objResult;
        }

        /// <summary>
        /// Swaps in the main customer-identification control, then loads the alerts, then renders
        /// the comments. Each step runs only if everything before it succeeded.
        /// </summary>
        private Result LoadCustomerIdentificationDetails(string p_sDecoratorID, bool p_bShowAlerts, MoveInShowFields p_ShowComments)
        {
            Result l_objResult = Result.Success;
            l_objResult += this.SwapView(p_sDecoratorID + m_CUSTOMERIDENTIFICATIONUserControl, this.PagePath + "/MoveInAccountCustomerIdentification.ascx");

            if (l_objResult.IsSuccess)
            {
                l_objResult += LoadCustomerIdentificationAlerts(p_bShowAlerts);
            }
            if (l_objResult.IsSuccess)
            {
                l_objResult += this.RenderCustomerIdentificationComments(p_ShowComments);
            }
            return l_objResult;
        }

        /// <summary>
        /// Turns the MoveInShowFields value into a show or hide flag for the identity comments and
        /// passes it to DisplayCustomerIdentificationComments.
        /// </summary>
        private Result RenderCustomerIdentificationComments(MoveInShowFields p_eShowComments)
        {
            Result l_objResult = Result.Success;
            Boolean l_bShowComments = NullDefault.BoolDefault;

            if (p_eShowComments == MoveInShowFields.ShowCommentsIfPopulatedDisableExpand)
            {   // Hide Add comments
                // In this case the add-comments label is hidden and the flag stays false, so the
                // comments slot gets the blank view.
                l_objResult += this.SetControlAttribute(this.GetDecoratedName(m_ADDCOMMENTSCILabel), "Visible", false);
            }
            else if (p_eShowComments == MoveInShowFields.RenderNothing)
            {
                // RenderNothing always shows the comments control.
                l_bShowComments = true; // Show Entitl Specific Comments
            }
            else if (p_eShowComments == MoveInShowFields.ShowNothing)
            {
                // ShowNothing shows the comments only when the identity already has comment text.
                // A missing account contact gives an error Result. Any other enum value leaves the
                // flag false.
                IAccountContact l_objAccountContact = this.CompList.GetByID(m_ACCOUNTCONTACT) as IAccountContact;
                if (l_objAccountContact != null)
                {
                    if (l_objAccountContact.Identity.Comments.Length > 0)
                    {
                        l_bShowComments = true; // Show Entitl specif Comments
                    }
                }
                else
                {
                    l_objResult += new Result(this, ResultCodesApplet.NULLComponent, ResultSeverity.Error, "Null AccountContact in RenderCustomerIdentificationComments().");
                }
            }

            if (l_objResult.IsSuccess)
            {
                l_objResult += this.DisplayCustomerIdentificationComments(l_bShowComments);
            }

            return l_objResult;

        }

        /// <summary>
        /// The decorator ID comes from the add-comments label itself. Showing the comments hides
        /// that label and swaps in the comments control, while hiding them swaps in the blank view.
        /// </summary>
        private Result DisplayCustomerIdentificationComments(bool p_bShowComments)
        {
            Result l_objResult = Result.Success;
            String l_sDecorator = NullDefault.StringDefault;

            l_objResult += this.GetDecoratorID(m_ADDCOMMENTSCILabel, out l_sDecorator);

            if (l_objResult.IsSuccess)
            {
                if (p_bShowComments)
                {
                    l_objResult += this.SetControlAttribute(l_sDecorator + m_ADDCOMMENTSCILabel, "Visible", false);
                    l_objResult += this.SwapView(l_sDecorator + m_COMMENTSCIUserControl, this.PagePath + "/MoveInAccountCustomerIdentificationComments.ascx");
                }
                else
                {
                    l_objResult += this.SwapView(l_sDecorator + m_COMMENTSCIUserControl, this.PagePath + "/MoveInAccountBlank.ascx");
                }
            }

            return l_objResult;
        }

        /// <summary>
        /// Follows the same pattern for the seasonal-address comments. Here the decorator ID is
        /// taken from the customer-identification address edit box, and the seasonal add-comments
        /// label and slot are the ones used.
        /// </summary>
        private Result DisplaySeasonalAddressComments(bool p_bShowComments)
        {
            Result l_objResult = Result.Success;
            String l_sDecorator = NullDefault.StringDefault;
            l_objResult += this.GetDecoratorID(m_CIADDRESSEditBox, out l_sDecorator);

            if (l_objResult.IsSuccess)
            {
                if (p_bShowComments)
                {
                    l_objResult += this.SetControlAttribute(l_sDecorator + m_ADDCOMMENTSSALabel, "Visible", false);
                    l_objResult += this.SwapView(l_sDecorator + m_COMMENTSSAUserControl, this.PagePath + "/MoveInAccountSeasonalAddressComments.ascx");
                }
                else
                {
                    l_objResult += this.SwapView(l_sDecorator + m_COMMENTSSAUserControl, this.PagePath + "/MoveInAccountBlank.ascx");
                }
            }

            return l_objResult;
        }

        /// <summary>
        /// Rebuilds the customer-identification heading the same way as the contact-information
        /// heading. The difference is that the bold title may be clickable. If the group area is
        /// not found, Success is returned and nothing is built.
        /// </summary>
        private Result LoadCustomerIdentificationHelpLinks(bool p_MakeLink)
        {
            Result l_objResult = Result.Success;
            GroupArea l_oCustomerHeadingGroupArea = (GroupArea)FindControl(m_CUSTIDENTHEADGroupArea);
            if (l_oCustomerHeadingGroupArea != null)
            {
                l_oCustomerHeadingGroupArea.Controls.Clear();
                DynamicGUI l_dgSearchParameter = new DynamicGUI(l_oCustomerHeadingGroupArea);
                if (l_dgSearchParameter != null)
                {
                    l_dgSearchParameter.SetToDefaultParent();
                    l_objResult += l_dgSearchParameter.AddTextTemplate(m_CUSTOMERIDENTIFICATIONHEADINGTextTemplate, NullDefault.StringDefault, 760, DynamicGUI.ControlAlignment.Left, true);
                    if (l_objResult.IsSuccess)
                    {
                        l_objResult += l_dgSearchParameter.SetTextTemplateText(m_CUSTOMERIDENTIFICATIONHEADINGTextTemplate, "{0}");
                    }
                    if (l_objResult.IsSuccess)
                    {
                        l_dgSearchParameter.SetParent(m_CUSTOMERIDENTIFICATIONHEADINGTextTemplate);
                        // The title gets the "OnClickCustomerIdentificationLink" handler only when
                        // p_MakeLink is false and the title edit box has no value. In every other
                        // case it is a plain label.
                        if (!p_MakeLink)
                        {
                            if (this.GetControlValue(m_TITLEEditBox) != null)
                            {
                                l_objResult += l_dgSearchParameter.AddLabel(m_CUSTOMERIDENTIFICATIONTITLELabel,
                                    "<B>" + "CUSTOMER IDENTIFICATION" + "</B>", NullDefault.StringDefault, true,
                                    DynamicGUI.ControlAlignment.Middle, false, 0, NullDefault.StringDefault, true);
                            }
                            else
                            {
                                l_objResult += l_dgSearchParameter.AddLabel(m_CUSTOMERIDENTIFICATIONTITLELabel,
                                    "<B>" + "CUSTOMER IDENTIFICATION" + "</B>", "OnClickCustomerIdentificationLink", true,
                                    DynamicGUI.ControlAlignment.Middle, false, 0, NullDefault.StringDefault, true);
                            }
                        }
                        else
                        {
                            l_objResult += l_dgSearchParameter.AddLabel(m_CUSTOMERIDENTIFICATIONTITLELabel,
                                "<B>" + "CUSTOMER IDENTIFICATION" + "</B>", NullDefault.StringDefault, true,
                                DynamicGUI.ControlAlignment.Middle, false, 0, NullDefault.StringDefault, true);
                        }
                        // Put the Link of MoveInHelp
                        if (l_objResult.IsSuccess)
                        {
                            // The count starts at 1 so the title stays placeholder {0}.
                            l_objResult += this.LoadHelpLinks(l_dgSearchParameter, MoveInHelpLines.CustomerIdentificationHelp, 1, m_CUSTOMERIDENTIFICATIONHEADINGTextTemplate);
                        }
                    }
                }
            }
            return l_objResult;
        }

        /// <summary>
        /// Loads the help entries for one help line and adds each as a green, clickable label under
        /// the template. It then rewrites the template text so every child gets a placeholder. A
        /// missing help collection component gives an error Result.
        /// </summary>
        private Result LoadHelpLinks(DynamicGUI p_dgSearchParameter, MoveInHelpLines p_iMoveInLine, int p_iLabelStartFrom, string p_sTextTemplateID)
        {
            Result l_objResult = Result.Success;
            IMoveInHelpCollection l_objMoveInHelpCollection = this.NewComponent("Welririx.Billing.MoveInHelpCollection", this.CurrentUser)  as IMoveInHelpCollection;
            if (l_objMoveInHelpCollection != null)
            {
                l_objResult += l_objMoveInHelpCollection.LoadMoveInHelp(p_iMoveInLine);
                if (l_objResult.IsSuccess)
                {
                    foreach (IMoveInHelp l_objMoveInHelp in l_objMoveInHelpCollection)
                    {
                        // The count goes up once per entry, so it ends as the total number of
                        // children. Because it is passed by value, the caller's number does not
                        // change.
                        p_iLabelStartFrom++;
                        // The label ID is made from the help key and the knowledge-base key, with
                        // "_" between them, so the click handler can tell the links apart. A
                        // failed AddLabel does not stop the loop, but it does stop the template
                        // text update below.
                        l_objResult += p_dgSearchParameter.AddLabel(
                            m_MOVEINHELPLabel + l_objMoveInHelp.MoveInHelpKey + "_" + l_objMoveInHelp.KnowledgeBase.KnowledgeBaseKey,
                            "<font color=Green>" + l_objMoveInHelp.HelpLinkText + "</font>", "OnClickHelpLink", true,
                            DynamicGUI.ControlAlignment.Middle, false, 0, "Help Link", true);
                    }
                }
                if (l_objResult.IsSuccess)
                {
                    StringBuilder l_sb = new StringBuilder();
                    // Example: a start of 1 and two help entries leave the count at 3. That builds
                    // "{0} {1} {2} ", which shows the title and both links.
                    for (Int32 l_iLoop = 0; l_iLoop < p_iLabelStartFrom; l_iLoop++)
                    {
                        l_sb.Append("{" + l_iLoop + "} ");
                    }
                    l_objResult += p_dgSearchParameter.SetTextTemplateText(p_sTextTemplateID, Converter.CastToString(l_sb));
                }
            }
            else
            {
                l_objResult += new Result(this, ResultCodesApplet.NULLComponent, ResultSeverity.Error, "Null MoveInHelpCollection object in LoadHelpLinks().");
            }
            return l_objResult;
        }

        /// <summary>
        /// Reads the six search fields, treating a missing value as "". It then runs the configured
        /// search steps in ascending PerformOrder into one search-option table, and loads that
        /// table into the search-option grid.
        /// </summary>
        private Result LoadSearchGrid()
        {
            Result l_objResult = Result.Success;

            // collect values of search fields
            String l_sFirstName = this.GetControlValueContaining(m_FIRSTNAMEEditBox) != null ? Converter.CastToString(this.GetControlValueContaining(m_FIRSTNAMEEditBox)) : "";
            String l_sLastName = this.GetControlValueContaining(m_LASTNAMEEditBox) != null ? Converter.CastToString(this.GetControlValueContaining(m_LASTNAMEEditBox)) : "";
            String l_sSearchID = this.GetControlValueContaining(m_SEARCHIDTITLEEditBox) != null ? Converter.CastToString(this.GetControlValueContaining(m_SEARCHIDTITLEEditBox)) : "";
            String l_sSearchEmail = this.GetControlValueContaining(m_SEARCHEMAILTITLEEditBox) != null ? Converter.CastToString(this.GetControlValueContaining(m_SEARCHEMAILTITLEEditBox)) : "";
            String l_sSearchPhone = this.GetControlValueContaining(m_SEARCHPHONETITLEEditBox) != null ? Converter.CastToString(this.GetControlValueContaining(m_SEARCHPHONETITLEEditBox)) : "";
            String l_sSearchLicense = this.GetControlValueContaining(m_SEARCHLICENSETITLEEditBox) != null ? Converter.CastToString(this.GetControlValueContaining(m_SEARCHLICENSETITLEEditBox)) : "";

            // Sorting, loading and creating the table report failure through Assert with a message
            // instead of through l_objResult.
            IMoveInCustSearchCollection l_oMoveInCustSearchCol = this.NewComponent<IMoveInCustSearchCollection>();

            l_oMoveInCustSearchCol.SetOrderBy("PerformOrder", OrderByDirection.Ascending)
                    .Assert("Unable to sort customer search");

            l_oMoveInCustSearchCol.Load().Assert("Unable to load customer search collection");

            List<SearchContactHistory> l_lSearchHistory = new List<SearchContactHistory>();

            DataTable l_dtSearchOption = new DataTable();
            // CreateSearchOption hands back the table through out, which replaces the empty one
            // created above.
            this.CreateSearchOption(out l_dtSearchOption).Assert("Unable to create the data table");

            foreach (IMoveInCustSearch l_objMoveInCustSearch in l_oMoveInCustSearchCol)
            {
                // Plain assignment, so each step's Result replaces the last one. The same history
                // list goes to every step, including the final one.
                l_objResult = this.PerformSingleCustomerSearch(l_objMoveInCustSearch, l_sFirstName, l_sLastName,
                    l_sSearchID, l_sSearchEmail, l_sSearchPhone, l_sSearchLicense, l_dtSearchOption, l_lSearchHistory);

                // The search stops at the first failure or the first step that adds rows. Example:
                // if step 1 finds 0 rows and step 2 finds 3, step 3 never runs.
                if (l_objResult.HasFailed || l_dtSearchOption.Rows.Count > 0)
                {
                    break;
                }
            }

            //After all of the other search actions have been run
            if (l_objResult.IsSuccess)
            {
                //Try the "Best Search"
                if (l_dtSearchOption.Rows.Count == 0)
                {
                    // Passing null as the step runs the final search. It also runs when the
                    // collection is empty, because the Result is then still Success with no rows.
                    l_objResult = this.PerformSingleCustomerSearch(null, l_sFirstName, l_sLastName,
                                                        l_sSearchID, l_sSearchEmail, l_sSearchPhone, l_sSearchLicense,
                                                        l_dtSearchOption, l_lSearchHistory);
                }
            }

            if (l_objResult.IsSuccess)
            {
                var l_oGrid = this.FindControl(m_SEARCHOPTIONGrid) as Grid;
                // A missing grid throws instead of returning an error Result.
                if (l_oGrid == null)
                    throw new NullReferenceException("Unable to find the grid to load content into");
                l_objResult += l_oGrid.AddData(l_dtSearchOption);
            }
            return l_objResult;
        } //-- LoadSearchGrid
        #endregion
    } // end class

}
