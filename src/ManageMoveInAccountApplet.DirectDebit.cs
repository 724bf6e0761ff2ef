/*
 * Adds the direct-debit step to the move-in account applet, plus the nested state, action and
 * result-code types it uses. The heading renderer reads the done-button action from state,
 * rebuilds the Yes/No prompt, and adds a previous-account link when the account already has
 * direct-debit records. It then clears the shared direct-debit and banking components so the form
 * starts at No. Choosing the previous-account link copies the stored direct debit and its banking
 * details into those same components. It then shows the detail page, fills the cycle drop-down,
 * makes the copied fields read-only and updates which choice is shown as selected.
 */
using Welririx.Core;
using Welririx.Core.Business;
using Welririx.Core.Data;
using Welririx.UI.Web;
using Welririx.UI.Web.Controls;
using Welririx.Resources;
using System;
using System.Linq;
namespace Welririx.Billing
{
    public partial class ManageMoveInAccountApplet : ChildVisualApplet
    {
        #region NestedType declaration for structures (need for new state management)

        /// <summary>
        /// Records which of six contact search fields were used, so that two searches can be
        /// compared by the set of fields they used.
        /// </summary>
        private class SearchContactHistory
        {

            public bool FirstName;
            public bool LastName;
            public bool Last4;
            public bool Email;
            public bool Phone;
            public bool License;

            /// <summary>
            /// This equals method returns true if the SearchContactHistory has been used in the past.
            /// </summary>
            /// <param name="obj">SearchContactHistory component</param>
            /// <returns>Bool, true if the components equal</returns>
            public override bool Equals(object obj)
            {

                // Two instances are equal only when all six flags match. For example, instances
                // that differ only in Phone are not equal.
                if (obj is SearchContactHistory)
                {

                    SearchContactHistory compToCompare = (SearchContactHistory)obj;
                    bool IsHistory = compToCompare.FirstName == FirstName
                            && compToCompare.LastName == LastName
                            && compToCompare.Last4 == Last4
                            && compToCompare.Email == Email
                            && compToCompare.Phone == Phone
                            && compToCompare.License == License;
                    return IsHistory;

                }
                else
                {
                    // Any other type, or null, goes to object.Equals, which compares references,
                    // so the result is false.
                    return base.Equals(obj);
                }

            }

        }

        /// <summary>
        /// Pairs a service options key with a count of how many times it occurs.
        /// </summary>
        internal class GroupedService
        {
            public int ServiceOptionsKey { get; set; }
            public int Count { get; set; }
        }

        #endregion

        #region Constant variables (for display only)

        #region Decisions

        /// <summary>
        /// Done-button action names kept in applet state under m_SVDONEButtonAction.
        /// RenderDirectDebitHeading builds the direct-debit prompt only when the stored action
        /// differs from CLOSE.
        /// </summary>
        private struct DoneButtonAction
        {
            public const String CLOSE = "CLOSE";
            public const String CONFIRMCLOSE = "CONFIRMCLOSE";
            public const String OWNER = "OWNER";
            public const String TENANT = "TENANT";
            public const String BUILDER = "BUILDER";
        }

        #endregion

        #endregion

        #region Result Codes

        /// <summary>
        /// Numeric codes passed to new Result(...) to identify which failure occurred.
        /// Null-component and creation failures in this file use NULLComponent and FAILEDOperation.
        /// </summary>
        public struct ResultCodesApplet
        {
            #region Class Level Objects
            public static long NULLComponent = 0;
            public static long FAILEDOperation = 1;
            public static long NULLGridState = 2;
            public static long FAILEDLoad = 3;
            public static long NODATAFound = 4;
            public static long FAILEDValidation = 5;
            public static long UNABLEToReadResourceFile = 6;
            #endregion
        }

        #endregion


        #region DirectDebit

        #region SameDirectDebit
        //***************************************************************************
        //  METHOD:		OnclickDirectDebitYesPrevious
        //
        // OnclickDirectDebitYesPrevious() Method - This method will toggle the DD 
        // components with the DD from the previous Account                        
        //*****************************************************************************
        public Result OnclickDirectDebitYesPrevious()
        {
            // Each later step runs only while this result is still a success, so the first failure
            // stops both the copy and the UI changes below.
            Result result = Result.Success;

            // Without the account contact there is no account key to look up earlier direct
            // debits, so that case is reported as an error.
            IAccountContact l_accountContact = CompList.GetByID(m_ACCOUNTCONTACT) as IAccountContact;
            if (l_accountContact != null)
            {
                // get the AccountDirectDebit entity from the current state.  --- This has been been loaded and modified.
                IAccountDirectDebit l_accountDirectDebit = CompList.GetByID(m_ACCOUNTDIRECTDEBIT) as IAccountDirectDebit;
                // If this component or the new collection below is missing, no copy happens and no
                // error is added. The result stays successful, so the view steps further down
                // still run.
                if (l_accountDirectDebit != null)
                {
                    //Load the existing DD
                    IAccountDirectDebitCollection l_accountDirectDebitCollection = ServerApplication.NewComponent("Welririx.Billing.AccountDirectDebitCollection", CurrentUser.UserInfo) as IAccountDirectDebitCollection;
                    if (l_accountDirectDebitCollection != null)
                    {
                        // Loads every direct-debit record stored under the contact's account key.
                        result += l_accountDirectDebitCollection.LoadAccountDirectDebit(l_accountContact.Account.AccountKey);
                        if (result.IsSuccess)
                        {
                            // With no stored records nothing is copied, but the detail view below
                            // is still shown.
                            if (l_accountDirectDebitCollection.Count > 0)
                            {
                                // Only the first record in the collection is used as the previous
                                // direct debit.
                                IAccountDirectDebit l_previousDirectDebit = l_accountDirectDebitCollection[0];
                                // Clearing before CopyFrom keeps values from an earlier choice
                                // from remaining in any fields the copy leaves alone.
                                result += l_accountDirectDebit.Clear();  //lets toggle this DD
                                if (result.IsSuccess)
                                {
                                    result += l_accountDirectDebit.CopyFrom((IComponent)l_previousDirectDebit);
                                }

                                if (result.IsSuccess)
                                {
                                    // The banking component is refilled from the banking
                                    // information of the direct debit that was just copied, so
                                    // both components describe the same account.
                                    IIdentityBanking l_identityBanking = CompList.GetByID(m_IDENTITYBANKING) as IIdentityBanking;
                                    if (l_identityBanking != null)
                                    {
                                        result += l_identityBanking.Clear();
                                        if (result.IsSuccess)
                                        {
                                            result += l_identityBanking.CopyFrom((IComponent)l_accountDirectDebit.IdentityBankingInformation);
                                        }
                                    }
                                }
                            } //if (l_accountDirectDebitCollection.Count > 0)
                        } //if (result.IsSuccess)
                    } //if (l_accountDirectDebitCollection != null)
                } //if ( l_accountDirectDebit != null)
            } //if (l_accountContact != null)
            else
            {
                // Error code 2517999 is passed as a literal here rather than taken from
                // ResultCodesApplet.
                result += new Result(this,
                                    2517999L,
                                    ResultSeverity.Error,
                                    "Account Contact is null in OnClickSelectContact().");
            }

            //set output variable
            String DecorID = NullDefault.StringDefault;

            if (result.IsSuccess)
            {
                // The detail control's name is built from the decorator ID of the Yes link, so the
                // same container is used whichever choice opened the details.
                result += GetDecoratorID(m_DirectDebitYes, out DecorID);
            }
            if (result.IsSuccess)
            {
                // Loads the direct-debit detail page into the container. The drop-down and group
                // area used below are found only after this swap.
                result += SwapView(DecorID + "UCCDirectDebitDetails", PagePath + "/MoveInAccountDirectDebitPageDetail.ascx");
            }
            if (result.IsSuccess)
            {
                // Fills the cycle drop-down; this needs the detail page loaded by the previous
                // step.
                result += LoadDDCycle();
            }

            if (result.IsSuccess)
            {
                result += EnableDonation();
            }
            if (result.IsSuccess)
            {
                // Passing false disables every edit box, drop-down, check box and grid in the
                // group area, including nested ones. The copied details are therefore shown
                // read-only.
                result += DisableControls(m_DirectDebitGroupArea, false);
            }
            if (result.IsSuccess)
            {
                // The chosen link is shown bold and the other two in normal style.
                result += SetSelectedControlBold(m_DirectDebitPrevious);
            }
            if (result.IsSuccess)
            {
                result += SetSelectedControlNormal(m_DirectDebitYes);
            }
            if (result.IsSuccess)
            {
                result += SetSelectedControlNormal(m_DirectDebitNo);
            }
            if (result.IsSuccess)
            {
                // Passes the previous-account link as the current choice, so only that link is
                // switched off and Yes and No stay clickable.
                result += ChangeYesNoDirectDebitLinks(m_DirectDebitPrevious);
            }

            return result;
        }//Public Result OnclickDirectDebitYesPrevious()

        //*****************************************************************************
        //* Method: RenderDirectDebitHeading - This is the method that decides
        //*         whether to show 'Yes' or 'No' based upon presence of a banking account
        //*****************************************************************************
        private Result RenderDirectDebitHeading()
        {
            // Does nothing when there is no stored done action or when it equals CLOSE.
            Result result = Result.Success;
            //get done button action from state
            object doneAction = GetStateValue(m_SVDONEButtonAction);
            if (doneAction != null)
            {
                String myAction = Converter.CastToString(doneAction);

                if (!myAction.Equals(DoneButtonAction.CLOSE))
                {

                    //Show panel and render done button
                    if (result.IsSuccess)
                    {
                        // Loads the direct-debit page first, because the gaDirectDebitHeading
                        // group area searched for next comes from that page.
                        result += SwapView("UCCDirectDebit", PagePath + "/MoveInAccountDirectDebitPage.ascx");
                    }
                    if (result.IsSuccess)
                    {
                        //get group area from the control tree
                        GroupArea ga = (GroupArea)FindControl("gaDirectDebitHeading");

                        // The controls are cleared first, so rendering again builds a fresh prompt
                        // rather than adding a second one.
                        if (ga != null)
                        {
                            //clear and clean up the group area.
                            ga.Controls.Clear();

                            //use the control decorator to add controls
                            DynamicGUI dgRenderDDPrompt = new DynamicGUI(ga);
                            if (dgRenderDDPrompt != null)
                            {
                                //add controls to the GroupArea
                                bool boolShowLink = NullDefault.BoolDefault;
                                // The text template is added at 760 wide to the default parent.
                                // The labels below are added inside it once SetParent points at
                                // the template.
                                dgRenderDDPrompt.SetToDefaultParent();
                                result += dgRenderDDPrompt.AddTextTemplate(m_DIRECTDEBITHEADINGTextTemplate, NullDefault.StringDefault, 760, DynamicGUI.ControlAlignment.LEFT, true);
                                if (result.IsSuccess)
                                {
                                    // The flag is only ever set to true by this call, so it keeps
                                    // its default value unless the account has stored direct-debit
                                    // records.
                                    result += ShowDirectDebitPreviousLink(ref boolShowLink);
                                    if (result.IsSuccess)
                                    {
                                        if (boolShowLink)
                                        {
                                            // Four placeholders when the previous-account link
                                            // will be added as a fourth label after the prompt,
                                            // Yes and No. Otherwise three.
                                            result += dgRenderDDPrompt.SetTextTemplateText(m_DIRECTDEBITHEADINGTextTemplate, "{0} {1} {2} {3}");
                                        }
                                        else
                                        {
                                            result += dgRenderDDPrompt.SetTextTemplateText(m_DIRECTDEBITHEADINGTextTemplate, "{0} {1} {2}");
                                        }
                                    }
                                }
                                if (result.IsSuccess)
                                {
                                    dgRenderDDPrompt.SetParent(m_DIRECTDEBITHEADINGTextTemplate);
                                    // The labels are added in a fixed order: prompt, Yes, No, and
                                    // then the previous-account link if needed.
                                    result += dgRenderDDPrompt.AddLabel("lblDirectDebitPrompt", "Do you want to sign up for direct debit?", NullDefault.StringDefault, true, DynamicGUI.ControlAlignment.ABSMIDDLE, false, 0, NullDefault.StringDefault, true);
                                    if (result.IsSuccess)
                                    {
                                        result += dgRenderDDPrompt.AddLabel(m_DirectDebitYes, "Yes", "OnclickDirectDebitYes", true, DynamicGUI.ControlAlignment.ABSMIDDLE, false, 0, NullDefault.StringDefault, true);
                                    }
                                    if (result.IsSuccess)
                                    {
                                        Label lblDirectDebitYes = (Label)FindControl(m_DirectDebitYes);
                                        if (lblDirectDebitYes != null)
                                        {
                                            // Yes starts clickable; No starts unclickable and
                                            // bold, which marks No as the initial choice.
                                            lblDirectDebitYes.InfoViewerEnabled = true;
                                        }
                                    }
                                    if (result.IsSuccess)
                                    {
                                        result += dgRenderDDPrompt.AddLabel(m_DirectDebitNo, "No", "OnclickDirectDebitNo", true, DynamicGUI.ControlAlignment.ABSMIDDLE, false, 0, NullDefault.StringDefault, true);
                                    }
                                    if (result.IsSuccess)
                                    {
                                        Label lblDirectDebitNo = (Label)FindControl(m_DirectDebitNo);
                                        if (lblDirectDebitNo != null)
                                        {
                                            lblDirectDebitNo.InfoViewerEnabled = false;
                                            lblDirectDebitNo.CssClass = "BoldBlackText";
                                        }
                                    }

                                    if (result.IsSuccess)
                                    {
                                        // The previous-account link is added only when
                                        // ShowDirectDebitPreviousLink found stored direct debits
                                        // for the account.
                                        if (boolShowLink)
                                        {
                                            result += dgRenderDDPrompt.SetTextTemplateText(m_DIRECTDEBITHEADINGTextTemplate, "{0} {1} {2} {3}");
                                            if (result.IsSuccess)
                                            {
                                                result += dgRenderDDPrompt.AddLabel(m_DirectDebitPrevious, "Yes, use direct debit info from your previous account",
                                                    "OnclickDirectDebitYesPrevious", true, DynamicGUI.ControlAlignment.ABSMIDDLE, false, 0, NullDefault.StringDefault, true);
                                            }
                                            if (result.IsSuccess)
                                            {
                                                Label lblDirectDebitPrevious = (Label)FindControl(m_DirectDebitPrevious);
                                                if (lblDirectDebitPrevious != null)
                                                {
                                                    lblDirectDebitPrevious.InfoViewerEnabled = true;
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                    // Clears both shared components so their contents match the No choice shown as
                    // selected. A missing component is skipped without an error.
                    if (result.IsSuccess)
                    {
                        IAccountDirectDebit l_accountDirectDebit = CompList.GetByID(m_ACCOUNTDIRECTDEBIT) as IAccountDirectDebit;
                        if (l_accountDirectDebit != null)
                        {
                            result += l_accountDirectDebit.Clear();  //set to No
                        }
                        if (result.IsSuccess)
                        {
                            IIdentityBanking l_identityBanking = CompList.GetByID(m_IDENTITYBANKING) as IIdentityBanking;
                            if (l_identityBanking != null)
                            {
                                result += l_identityBanking.Clear();
                            }
                        }
                    }
                }
            }

            return result;
        }//private Result RenderDirectDebitHeading()


        //*****************************************************************************
        //* Method: ShowDirectDebitPreviousLink()
        //*****************************************************************************
        private Result ShowDirectDebitPreviousLink(ref bool p_bShowLink)
        {
            // Returns success and leaves the flag untouched when the account contact is missing.
            Result result = Result.Success;

            IAccountContact l_accountContact = CompList.GetByID(m_ACCOUNTCONTACT) as IAccountContact;
            if (l_accountContact != null)
            {
                // Only account keys greater than 1 are checked for stored direct debits. For
                // example, a key of 1 never shows the previous-account link.
                if (l_accountContact.Account.AccountKey > 1)
                {
                    //Load Account's existing DD, this is needed in the event upating the after the DD is applied.
                    IAccountDirectDebitCollection l_accountDirectDebitCollection = NewComponent("Welririx.Billing.AccountDirectDebitCollection", CurrentUser) as IAccountDirectDebitCollection;
                    if (l_accountDirectDebitCollection != null)
                    {
                        result += l_accountDirectDebitCollection.LoadAccountDirectDebit(l_accountContact.Account.AccountKey);
                        // The link is offered only when the load succeeds and returns more than
                        // NullDefault.IntDefault records.
                        if (result.IsSuccess && l_accountDirectDebitCollection.Count > NullDefault.IntDefault)
                        {
                            p_bShowLink = true;
                        }
                    }
                    else
                    {
                        // Only a failure to create the collection is reported as an error. A
                        // missing contact or a small account key just means no link.
                        result += new Result(this,
                            ResultCodesApplet.FAILEDOperation,
                            ResultSeverity.Error,
                            "Unable to create AccountDirectDebit collection component in ShowDirectDebitPreviousLink().");
                    }
                }
            }

            return result;
        }//private Result ShowDirectDebitPreviousLink()


        //***************************************************************************
        //  METHOD:   LoadDDCycle
        //
        //  DESCRIPTION: assume that the directDebitSetup tabel has been populated. 
        //  Probably wise to add checking for the DDSetup record either here or at the 
        //  applet load level.                        
        // Loads the Direct Debit Cycle drop-down based upon days configured
        // in the DirectDebitSetup component.  Values "1" through
        // "4" will most likely be configured
        //****************************************************************************
        private Result LoadDDCycle()
        {
            // Requires the ddbDirectDebitCycle drop-down, which comes from the detail page, to
            // already be loaded. Otherwise it returns FAILEDOperation.
            Result result = Result.Success;
            DropDownBox ddbDirectDebitCycle = (DropDownBox)FindControl("ddbDirectDebitCycle");
            if (ddbDirectDebitCycle != null)
            {
                //Load Direct Debit Setup
                IDirectDebitSetup l_directDebitSetup = (IDirectDebitSetup)ServerApplication.NewComponent("Welririx.Billing.DirectDebitSetup", CurrentUser);
                if (l_directDebitSetup != null)
                {
                    DBOperativeCollection dbOperativeCollection = new DBOperativeCollection();
                    // Always loads the setup record whose key is 1.
                    dbOperativeCollection.Add(new IDOperativeByCommonID("Billing", "DirectDebitSetup.DirectDebitSetupKey", ComparisonOperator.Equal, 1));
                    result += l_directDebitSetup.Load(dbOperativeCollection);
                    if (result.IsSuccess && !result.IsNoDataFound)
                    {
                        // A first cycle day of 0 or less means no cycles are configured. The
                        // drop-down is then hidden and the run box shows a localized message
                        // instead.
                        if (l_directDebitSetup.DirectDebitCycle1Day > 0)
                        {
                            ddbDirectDebitCycle.Visible = true;
                            // A "0" entry is added first, and then each configured day in order.
                            ddbDirectDebitCycle.Items.Add(new DropDownItem("0", "0", ""));
                            ddbDirectDebitCycle.Items.Add(new DropDownItem(l_directDebitSetup.DirectDebitCycle1Day.ToString(), l_directDebitSetup.DirectDebitCycle1Day.ToString(), ""));
                            // Each later day is added only if it and every earlier day are
                            // positive. For example, days 5, 15, 0 and 25 give the items 0, 5 and
                            // 15; day 25 is skipped because day 3 is 0.
                            if (l_directDebitSetup.DirectDebitCycle2Day > 0)
                            {
                                ddbDirectDebitCycle.Items.Add(new DropDownItem(l_directDebitSetup.DirectDebitCycle2Day.ToString(), l_directDebitSetup.DirectDebitCycle2Day.ToString(), ""));
                                if (l_directDebitSetup.DirectDebitCycle3Day > 0)
                                {
                                    ddbDirectDebitCycle.Items.Add(new DropDownItem(l_directDebitSetup.DirectDebitCycle3Day.ToString(), l_directDebitSetup.DirectDebitCycle3Day.ToString(), ""));
                                    if (l_directDebitSetup.DirectDebitCycle4Day > 0)
                                    {
                                        ddbDirectDebitCycle.Items.Add(new DropDownItem(l_directDebitSetup.DirectDebitCycle4Day.ToString(), l_directDebitSetup.DirectDebitCycle4Day.ToString(), ""));
                                    }
                                }
                            }
                            // The first configured cycle day is preselected, not the "0" entry.
                            ddbDirectDebitCycle.SelectedValue = l_directDebitSetup.DirectDebitCycle1Day.ToString();

                        }
                        else
                        {
                            ddbDirectDebitCycle.Visible = false;
                            EditBox ebDirectDebitRun = FindControl("edDirectDebitRun") as EditBox;
                            if (ebDirectDebitRun != null)
                            {
                                ebDirectDebitRun.Text = ServerApplication.Strings.LoadLocalString("DirectDebitOnBillDueDate", this);
                                ebDirectDebitRun.Left = "1";
                            }
                        }
                    }//if (result.IsSuccess && !result.IsNoDataFound)
                    else if (result.IsNoDataFound)
                    {
                        // When no setup record exists, the result is replaced by the message box's
                        // result rather than combined with it.
                        result = OpenMessageBox("Direct Debit Setup does not exist and needs to be created prior to this operation", CmdShowMessageBox.MessageBoxType.OKOnly);
                    }
                }//if (l_directDebitSetup != null)
                else
                {
                    // A failed load that is not a no-data case skips both branches above and is
                    // returned as it is.
                    result += new Result(this, ResultCodesApplet.NULLComponent, ResultSeverity.Error, "DirectDebitSetup component is null in LoadDDCycle().");
                }
            }//if (ddbDirectDebitCycle != null)
            else
            {
                result += new Result(this, ResultCodesApplet.FAILEDOperation, ResultSeverity.Error, "ddbDDCycle drop-down box is not found in LoadDDCycle().");
            }

            return result;
        }//private Result LoadDDCycle()


        //*****************************************************************************
        //*Method : RenderDirectDebitConfirmationMessage
        //*****************************************************************************
        private Result RenderDirectDebitConfirmationMessage(DynamicGUI p_dgConfirmation)
        {
            Result result = Result.Success;

            IIdentityBanking l_ib = CompList.GetByID(m_IDENTITYBANKING) as IIdentityBanking;
            if (l_ib != null)
            {
                // The confirmation label is added only when a bank routing number differs from
                // NullDefault.StringDefault. Otherwise nothing is added and the result stays
                // successful.
                if (l_ib.BankRoutingNumber != NullDefault.StringDefault)
                {
                    result += p_dgConfirmation.AddLabel("lblDirectDebitConfirmation", "You are signed up on direct debit", NullDefault.StringDefault, true, DynamicGUI.ControlAlignment.ABSMIDDLE, true, 0, NullDefault.StringDefault, true);
                }
            }
            else
            {
                // A missing banking component is an error, unlike a missing routing number.
                result += new Result(this, ResultCodesApplet.FAILEDOperation, ResultSeverity.Error, "Unable to retrieve IdentityBanking component from CompList in RenderDirectDebitConfirmationMessage().");
            }
            return result;
        }//private Result RenderDirectDebitConfirmationMessage(DynamicGUI p_dgConfirmation)


        //***************************************************************************
        //  METHOD:		DisableControls
        //
        // Method to Disable to Enable editBoxes or Grids
        //
        //
        //*****************************************************************************
        private Result DisableControls(string p_sGroupArea, bool p_bEnable)
        {
            // Despite its name, this method sets Enabled to p_bEnable, so true enables the
            // controls and false disables them. A group area that cannot be found is a silent
            // no-op.
            Result result = Result.Success;
            GroupArea ga = FindControl(p_sGroupArea) as GroupArea;
            if (ga != null)
            {
                foreach (System.Web.UI.Control c in ga.Controls)
                {
                    // A nested group area is handled by calling this method again with its ID, so
                    // controls at any depth are reached.
                    if (c is GroupArea)
                    {
                        result += DisableControls(c.ID, p_bEnable);
                    }
                    else if (c is EditBox)
                    {
                        ((EditBox)c).Enabled = p_bEnable;
                    }
                    else if (c is DropDownBox)
                    {
                        ((DropDownBox)c).Enabled = p_bEnable;
                    }
                    else if (c is CheckBox)
                    {
                        ((CheckBox)c).Enabled = p_bEnable;
                    }
                    else if (c is Grid)
                    {
                        ((Grid)c).Enabled = p_bEnable;
                    }
                }
            }
            // Controls of any other type, such as labels, keep their current state.
            return result;
        }//private Result DisableControls(string p_sGroupArea)


        //*****************************************************
        // * Method: ChangeYesNoDirectDebitLinks()
        //*****************************************************
        private Result ChangeYesNoDirectDebitLinks(String p_sLinkToDisable)
        {
            // Turns off the info viewer on the link that was chosen and turns it on for the other
            // two. Any other value changes nothing.
            Result result = Result.Success;
            switch (p_sLinkToDisable)
            {
                // The case labels require m_DirectDebitYes, m_DirectDebitNo and
                // m_DirectDebitPrevious to be compile-time constants.
                case m_DirectDebitYes:
                    // Works through GetDecoratedName, so it reaches the rendered controls by their
                    // decorated names.
                    result += this.SetControlAttribute(GetDecoratedName(m_DirectDebitYes), "InfoViewerEnable", false);
                    result += this.SetControlAttribute(GetDecoratedName(m_DirectDebitNo), "InfoViewerEnable", true);
                    result += this.SetControlAttribute(GetDecoratedName(m_DirectDebitPrevious), "InfoViewerEnable", true);
                    break;
                case m_DirectDebitNo:
                    result += this.SetControlAttribute(GetDecoratedName(m_DirectDebitYes), "InfoViewerEnable", true);
                    result += this.SetControlAttribute(GetDecoratedName(m_DirectDebitNo), "InfoViewerEnable", false);
                    result += this.SetControlAttribute(GetDecoratedName(m_DirectDebitPrevious), "InfoViewerEnable", true);
                    break;
                case m_DirectDebitPrevious:
                    result += this.SetControlAttribute(GetDecoratedName(m_DirectDebitYes), "InfoViewerEnable", true);
                    result += this.SetControlAttribute(GetDecoratedName(m_DirectDebitNo), "InfoViewerEnable", true);
                    result += this.SetControlAttribute(GetDecoratedName(m_DirectDebitPrevious), "InfoViewerEnable", false);
                    break;
            }

            return result;
        }//Private Result ChangeYesNoDirectDebitLinks
        #endregion

        #endregion
    }//public class ManageMoveInAccountApplet : ChildVisualApplet
}
