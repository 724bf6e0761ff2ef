/*
 * Runs the initial-deposit steps of a move-in account screen and its direct-debit choice. Edited
 * data is kept in components fetched from CompList by ID and in saved state values.
 * OpenInitialDepositChargePage opens the deposit window only when the account has initial-deposit
 * setups. RenderInitialDepositChargePage builds one deposit charge per setup, adds it to the
 * account, stores its calculation details in a state hashtable under the charge key, and draws a
 * label, an optional Modify link and, when the account class allows it, surety-bond Yes/No links.
 * A Modify click copies the chosen charge into the working m_DEPOSITCHARGE component, Calculate
 * reprices that copy, closing the editor copies it back and rewrites the label, and Done passes
 * the hashtable and surety-bond state to ManageDepositCharge.
 */
namespace Welririx.Billing
{
    using Welririx.Core;
    using Welririx.Core.Business;
    using Welririx.Resources;
    using Welririx.Resources.RateTable;
    using Welririx.UI.Web;
    using Welririx.UI.Web.Controls;
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.Data;
    using System.Linq;
    
    public partial class ManageMoveInAccountApplet : ChildVisualApplet
    {
        /////////////////////////////////////////////////////////////////
        //
        //    Modify Initial Deposit methods.
        //
        /////////////////////////////////////////////////////////////////
        #region ModifyInitialDeposit Methods Block

        /// <summary>
        /// Handler for "Modify" hyperlink clicked.
        ///  This Will Open Modify Initial Deposit Window.  
        /// called by [Modify] link on the InitialDeposit Page.
        /// </summary>
        /// <returns></returns>
        public Result OnClickModifyInitialDepositLink()
        {
            Result result = Result.Success;
            // SourceID is the ID of the clicked control. RenderInitialDepositChargePage names each
            // Modify link m_MODIFYLabel followed by the charge key, so removing the prefix leaves
            // the key. For example, m_MODIFYLabel + "101" gives 101.
            string strModifyLink = VContext.SourceID;
            // When there is no source ID, nothing is opened and the method still returns success.
            if (strModifyLink != NullDefault.StringDefault)
            {
                int nDepositChargeKey = Converter.CastToInt(strModifyLink.Replace(m_MODIFYLabel, NullDefault.StringDefault));

                // m_DEPOSITCHARGE is one working charge shared with OnClickCalculateButton and
                // OnCloseModifyInitialDepositPage. It is cleared first so that no field from an
                // earlier edit survives into this one.
                IDepositCharge depCharge = CompList.GetByID(m_DEPOSITCHARGE) as IDepositCharge;
                if (depCharge != null)
                {
                    result += depCharge.Clear();
                    if (result.IsSuccess)
                    {
                        IAccount acct = CompList.GetByID(m_ACCOUNT) as IAccount;

                        if (acct != null)
                        {
                            foreach (IDepositCharge charge in acct.DepositCharges) // Find which deposit Charge user has clicked.
                            {
                                // The loop does not stop at a match. When no account charge has
                                // the key, nothing is copied, no window opens and the result stays
                                // successful.
                                if (charge.DepositChargeKey == nDepositChargeKey)
                                {
                                    result += depCharge.CopyFrom(charge);
                                    if (result.IsSuccess)
                                    {
                                        // The line-item setup is copied as its own step.
                                        // OnClickCalculateButton later reprices through
                                        // depCharge.LineItemSetup, so that setup must come from
                                        // the clicked charge.
                                        result += depCharge.LineItemSetup.CopyFrom(charge.LineItemSetup);
                                        if (result.IsSuccess)
                                        {
                                            // m_SVPAGEType records which page the modal shows.
                                            // OpenInitialDepositChargePage sets the same key to
                                            // the deposit page URL.
                                            this.SaveStateValue(m_SVPAGEType, "MoveInAccountModifyInitialDepositCharge");
                                            int nResizeWidthDigit = 500;
                                            int nResizeHeightDigit = 200;
                                            // The editor opens only after the clear and both
                                            // copies succeed, with a width of 500 and a height of
                                            // 200.
                                            result += OpenModalWindow(PagePath + "/MoveInAccountModifyInitialDepositCharge.aspx", nResizeWidthDigit, nResizeHeightDigit, "Modify Initial Deposit Charge");
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// Method for Calulate DepositCharge value based on UOM value and time frame.
        /// Executes OCS code to get the Calculate DepositCharge
        /// called by [Calculate] button in Modify Initial Deposit Charge Window
        /// called by OnClickModifyInitialDepositlinK()
        /// </summary>
        /// <returns>A Result indicating error or success</returns>
        public Result OnClickCalculateButton()
        {
            Result result = Result.Success;

            // This is the working copy that OnClickModifyInitialDepositLink filled from the
            // clicked account charge. If it is missing, the method returns success and changes
            // nothing.
            IDepositCharge depCharge = CompList.GetByID(m_DEPOSITCHARGE) as IDepositCharge;

            if (depCharge != null)
            {
                // A fresh calculation-detail collection is filled by the recalculation and then
                // stored in the state hashtable in place of the old one.
                ICalculationDetailCollection calcDetails = NewComponent(m_CALCDETAILSMoniker, CurrentUser) as ICalculationDetailCollection;

                if (calcDetails != null)
                {
                    IAccount currentAccount = CompList.GetByID(m_ACCOUNT) as IAccount;
                    if (currentAccount != null)
                    {
                        // The previous account is loaded as the second-latest account at the
                        // current account's address. The recalculation receives both accounts, the
                        // same pair RenderInitialDepositChargePage uses for the first calculation.
                        IAccount prevAccount = NewComponent(m_ACCOUNTMoniker, CurrentUser) as IAccount;
                        if (prevAccount != null)
                        {
                            result += prevAccount.LoadSecondLatestAccountOnAddress(currentAccount.Address.AddressKey, NullDefault.StringDefault);
                            // Recalculation runs only when the value or the unit of measure
                            // differs from its default. Otherwise the result stays successful and
                            // the charge is left unchanged.
                            if (result.IsSuccess && (depCharge.Value != NullDefault.DoubleDefault || depCharge.UnitOfMeasure != NullDefault.StringDefault))
                            {
                                decimal newSubtotal = NullDefault.DecimalDefault;
                                // ReCalculateInitialDepositCharge returns the new subtotal and the
                                // filled detail collection through its ref parameters.
                                result += depCharge.LineItemSetup.ReCalculateInitialDepositCharge(currentAccount, prevAccount, depCharge.Value, depCharge.UnitOfMeasure, ref newSubtotal, ref calcDetails);

                                // Update the Calculation breakdown collection if the record is edited again.
                                if (result.IsSuccess)
                                {
                                    // The hashtable is keyed by charge key, the same keys 100, 101
                                    // and so on that render used. Hashtable.Add throws when a key
                                    // already exists, so Remove runs first; Remove on an absent
                                    // key does nothing, so the entry is replaced or created. When
                                    // no table is in state, the details are not stored, but the
                                    // subtotal and amount below are still updated.
                                    Hashtable htLineItemRates = GetStateValue(m_SVHTLINEITEMRATES) as Hashtable;
                                    if (htLineItemRates != null)
                                    {
                                        htLineItemRates.Remove(depCharge.DepositChargeKey);
                                        htLineItemRates.Add(depCharge.DepositChargeKey, calcDetails);
                                        // Saving the table back keeps the new details available
                                        // for the Done handler on the deposit page.
                                        this.SaveStateValue(m_SVHTLINEITEMRATES, htLineItemRates);
                                    }
                                }

                                // The subtotal is assigned only when the recalculation succeeded, so
                                // after a failure it keeps the earlier subtotal.
                                if (result.IsSuccess)
                                {
                                    depCharge.Subtotal = newSubtotal;
                                }
                                double calculatedAmount = NullDefault.DoubleDefault;

                                if (result.IsSuccess)
                                {
                                    // calculatedAmount starts as the charge's current amount
                                    // before it is passed by ref to RoundedAmount.
                                    calculatedAmount = (double)depCharge.Amount;

                                    // Note that since this is a Tax Line based charge, the charge (subtotalAmount * quantity)
                                    // has the extra taxes added on as well in RoundedAmount()
                                    result += depCharge.LineItemSetup.RoundedAmount
                                        (((double)depCharge.Subtotal * depCharge.Quantity), ref calculatedAmount);
                                }

                                if (result.IsSuccess)
                                {
                                    // The amount comes from subtotal times quantity. With a
                                    // subtotal of 40 and a quantity of 3, RoundedAmount receives
                                    // 120.0, and whatever it writes into calculatedAmount becomes
                                    // Amount.
                                    depCharge.Amount = Convert.ToDecimal(calculatedAmount);
                                }
                            }
                        }
                    }
                }
                else
                {
                    // This else belongs to the calc-details check. A missing account or previous
                    // account falls through with a successful result and no change.
                    result += new Result(this, ResultCodesApplet.FAILEDLoad,
                        ResultSeverity.Critical, "Unable to create component in OnClickCalculateButton().");
                }
            }
            return result;
        }

        /// <summary>
        /// Method to Close Modify Initial Deposit Window.
        /// called by [Done] link on the Modify Initial Deposit Window.
        /// </summary>
        /// <returns></returns>
        public Result OnClickDoneButtonOnModifyInitialDepositPage()
        {
            Result result = Result.Success;
            // Closes the modal editor and passes the name of OnCloseModifyInitialDepositPage, the
            // handler below that takes the edited charge back into the account.
            result += CloseModalView("OnCloseModifyInitialDepositPage", null);
            return result;
        }

        /// <summary>
        /// Method to Get The New DepositCharge(DepositCharge Value and DepositCharge Amount) from the Modify Window.
        /// called by OnClickDoneLink(). 
        /// </summary>
        /// <returns></returns>
        public Result OnCloseModifyInitialDepositPage(params object[] p_objParams)
        {
            Result result = Result.Success;
            // Reads the working copy that Modify filled and Calculate may have repriced.
            IDepositCharge depCharge = CompList.GetByID(m_DEPOSITCHARGE) as IDepositCharge;
            if (depCharge != null)
            {
                IAccount currentAccount = CompList.GetByID(m_ACCOUNT) as IAccount;
                if (currentAccount != null)
                {
                    foreach (IDepositCharge charge in currentAccount.DepositCharges) // Find which deposit Charge user has clicked.
                    {
                        // Every account charge with the working copy's key receives its values.
                        // These account charges are the ones ManageDepositCharge later gets
                        // through acct.DepositCharges.
                        if (depCharge.DepositChargeKey == charge.DepositChargeKey)
                        {
                            result += charge.CopyFrom(depCharge);
                        }
                    }
                }
                if (result.IsSuccess)
                {
                    // The label is found by the name render gave it, m_INITIALDEPOSITLabel
                    // followed by the charge key.
                    string strDetails = Converter.CastToString(GetControlValueContaining(m_INITIALDEPOSITLabel + depCharge.DepositChargeKey.ToString()));
                    // The display text is split at the first '$': strBeforeAmount is everything
                    // before it, strAmountText the amount and anything after. A text with no '$'
                    // makes IndexOf return -1 and Substring throw, so the label must have been
                    // rendered with a currency amount in it.
                    string strBeforeAmount = strDetails.Substring(0, strDetails.IndexOf('$'));
                    // Replace removes every occurrence of the prefix, not only the leading one.
                    // When the '$' is the first character the prefix is empty, and string.Replace
                    // throws on an empty old value, so text must come before the '$'.
                    string strAmountText = strDetails.Replace(strBeforeAmount, "");

                    // A single-charge page has the amount inside its sentence; with more than one
                    // charge the label is "code : amount", so everything from the '$' is the amount.
                    if (currentAccount.DepositCharges.Count <= 1)
                    {
                        // The amount is taken as the text from the '$' up to the first space, so
                        // it must be followed by a space. For "$120.00 deposit" strOldAmount is
                        // "$120.00"; a text that ends right after the amount has no space, IndexOf
                        // returns -1 and Substring throws.
                        string strOldAmount = strAmountText.Substring(0, strAmountText.IndexOf(' '));

                        // ToString("C") formats with the current culture, the same way render
                        // built the label, so the split on '$' relies on that culture's symbol.
                        // Every occurrence of the old amount text is replaced, for example
                        // "$120.00" becomes "$135.50" when Amount is 135.5.
                        strAmountText = strAmountText.Replace(strOldAmount, depCharge.Amount.ToString("C"));
                    }
                    else
                    {
                        // In the "code : amount" form, everything from the '$' onward is the
                        // amount, so the whole tail is replaced.
                        strAmountText = depCharge.Amount.ToString("C");
                    }

                    strDetails = strBeforeAmount + strAmountText;

                    // Writes the rebuilt text back to the same label that was read above.
                    result += SetControlValueContaining(m_INITIALDEPOSITLabel + depCharge.DepositChargeKey.ToString(), strDetails);
                }
            }
            return result;
        }

        #endregion

        /////////////////////////////////////////////////////////////////
        //
        //    Initial Deposit methods.
        //
        /////////////////////////////////////////////////////////////////
        #region InitialDeposit Methods Block

        /// <summary>
        /// Method to Create chosen Surity Bond.
        /// Save the new DepositCharge Value and DepositCharge Amount.
        /// called by [Done] link on the Initial Deposit Charge Confirmation page.
        /// </summary>
        /// <returns></returns>
        public Result OnClickDoneButtonOnInitialDepositPage()
        {
            Result result = Result.Success;
            IAccount acct = CompList.GetByID(m_ACCOUNT) as IAccount;
            if (acct != null)
            {
                // Take the Calculation Details Collection as state from the Account Class setup Definition
                // and save them in the deposit charge.
                Hashtable htLineItemRates = GetStateValue(m_SVHTLINEITEMRATES) as Hashtable;
                if (htLineItemRates != null)
                {
                    // OnClickNoSuretyBond stores null here, which leads to the branch with a false
                    // flag and an empty message. A stored ISuretyBond leads to the waived-message
                    // branch. A stored object of another type makes neither call.
                    object oSuretyBond = GetStateValue(m_SVSURETYBOND);
                    if (oSuretyBond != null)
                    {
                        ISuretyBond suretyBond = oSuretyBond as ISuretyBond;
                        if (suretyBond != null)
                        {
                            string strMessage = NullDefault.StringDefault;
                            // The localized "DepositChargeWaivedMessage" text is filled in with
                            // the bond's policy number and passed with the true flag.
                            result += ServerApplication.Strings.LoadLocalString(ref strMessage, this, "DepositChargeWaivedMessage", Converter.CastToString(suretyBond.PolicyNumber));
                            if (result.IsSuccess)
                            {
                                // ManageDepositCharge receives the calculation details keyed by
                                // charge key, as built in render and updated by Calculate.
                                result += acct.DepositCharges.ManageDepositCharge(true, strMessage, htLineItemRates);
                            }
                        }
                    }
                    else
                    {
                        result += acct.DepositCharges.ManageDepositCharge(false, NullDefault.StringDefault, htLineItemRates);
                    }
                }
            }
            else
            {
                result += new Result(this, ResultCodesApplet.FAILEDLoad,
                                     ResultSeverity.Critical, "Unable to create component in OnClickDoneButtonOnInitialDepositPage().");
            }
            // The confirmation window closes only when every step succeeded. This includes the
            // case where no hashtable was in state and no ManageDepositCharge call was made.
            if (result.IsSuccess)
            {
                result += CloseModalView("OnCloseConfirmationPage");
            }
            return result;
        }

        /// <summary>
        /// Method to Get create Surety Bond.
        /// called by [No] link on the Initial Deposit Charge Confirmation page.
        /// </summary>
        /// <returns></returns>
        public Result OnClickNoSuretyBond()
        {
            Result result = Result.Success;
            // Clearing the surety-bond state sends OnClickDoneButtonOnInitialDepositPage down its
            // no-bond branch.
            this.SaveStateValue(m_SVSURETYBOND, null);
            
            string strWaivedMessage = NullDefault.StringDefault;
            result += ServerApplication.Strings.LoadLocalString(ref strWaivedMessage, this, "NoDepositChargeSelected");
            if (result.IsSuccess)
            {
                // Replaces the text of the lblSuretyBondNumber label created by
                // AddSuretyBondLabel. GetDecoratedName supplies the control's full page name.
                result += this.SetControlValue(GetDecoratedName("lblSuretyBondNumber"), strWaivedMessage);
            }

            //To bold "No" label.
            if (result.IsSuccess)
            {
                // The No link is bolded and the Yes link reset. Each step runs only if the one
                // before it succeeded.
                result += this.SetSelectedControlBold(m_NOLabel);
            }

            //To Revert the "Yes" label.
            if (result.IsSuccess)
            {
                result += this.SetSelectedControlNormal(m_YESLabel);
            }

            if (result.IsSuccess)
            {
                result += ChangeYesNoLinkTitle(true);
            }
            return result;
        }

        /// <summary>
        /// After MoveIn is complete.
        /// Executes two OCS codes, one for getting Initial Deposit charge setups and other for calculating Initial Deposit charge(s).
        /// Creates labels &  Links for initial deposit charge(s) and Modify link is OCS defined.
        /// And finally open the Initial Deposit charge(s) Page with the values obtained from the OCS codes.
        /// The Deposit charge(s) will get saved in Account when "Done" link from this page is clicked.
        /// called by OnMoveInComplete & OnEditInitialDepositlink()
        /// </summary>
        private Result OpenInitialDepositChargePage(out bool isInitialDepositChargeWindowOpen)
        {
            Result result = Result.Success;
            IAccount acct = CompList.GetByID(m_ACCOUNT) as IAccount;
            // The out flag is set before any branch so every path assigns it.
            isInitialDepositChargeWindowOpen = false;
            if (acct != null)
            {
                ILineItemSetupCollection line_item_setup_coll = NewComponent("Welririx.Billing.LineItemSetupCollection", CurrentUser) as ILineItemSetupCollection;
                if (line_item_setup_coll != null)
                {
                    // The setups are loaded here only to decide whether to open the window.
                    // RenderInitialDepositChargePage loads them again to build the charges.
                    result += acct.LoadInitialDepositChargeSetups(ref line_item_setup_coll);
                    // The window opens only when the count of setups is greater than
                    // NullDefault.IntDefault.
                    if (result.IsSuccess && line_item_setup_coll.Count>NullDefault.IntDefault)
                    {
                        this.SaveStateValue(m_SVPAGEType, m_INITIALDEPOSITPageUrl);
                        // The flag becomes true before OpenModalWindow runs, so it stays true even
                        // if opening the window fails.
                        isInitialDepositChargeWindowOpen = true;
                        result += OpenModalWindow(PagePath + "/" + m_INITIALDEPOSITPageUrl, m_INITIALDEPOSITWidth, m_INITIALDEPOSITHeight, m_INITIALDEPOSITPageTitle);
                    }
                }
            }
            else
            {
                result += new Result(this, ResultCodesApplet.FAILEDLoad,
                                     ResultSeverity.Critical, "Unable to create object in OpenInitialDepositChargePage().");
            }

            return result;
        }

        /// <summary>
        /// Method to Render Initial Deposit Charge Page.
        /// Add object to the DepositChargesCollection for InitialDeposit charges and hashtable for the corresponding calc detail collections.
        /// Can have More than One Initial Deposit Charge.
        /// Initial Deposit Charges are reformatted in OCS hence Labels are created and Modify links are Visible.
        /// Can Select the Surity Bond attached with this Account.
        /// called by OpenInitialDepositChargePage().
        /// called by OnDoneInitialDepositlink.
        /// </summary>
        private Result RenderInitialDepositChargePage()
        {
            Result result = Result.Success;
            IAccount acct = CompList.GetByID(m_ACCOUNT) as IAccount;
            if (acct != null)
            {
                // The previous account is the second-latest account on the same address. It is
                // passed with the current account to every setup's calculation.
                IAccount prevAcct = NewComponent(m_ACCOUNTMoniker, CurrentUser) as IAccount;
                if (prevAcct != null)
                {
                    result += prevAcct.LoadSecondLatestAccountOnAddress(acct.Address.AddressKey, NullDefault.StringDefault);//Load details for the second latest account on the address.
                    if (result.IsSuccess)
                    {
                        ILineItemSetupCollection line_item_setup_coll = NewComponent("Welririx.Billing.LineItemSetupCollection", CurrentUser) as ILineItemSetupCollection;
                        if (line_item_setup_coll != null)
                        {
                            // A new table is made on each render, so the keys added below,
                            // starting at 100, cannot collide with older entries.
                            Hashtable htLineItemRates = new Hashtable(line_item_setup_coll.Count);
                            result += acct.LoadInitialDepositChargeSetups(ref line_item_setup_coll); //The Initial Deposit Charge Setups are loaded in the line_item_setup_coll Colllection.
                            if (result.IsSuccess)
                            {
                                // Clearing the group removes the controls from any earlier render
                                // before the new labels are added.
                                GroupArea theGroup = FindControl("gaInitialDepositCharge") as GroupArea;
                                if (theGroup != null)
                                {
                                    theGroup.Controls.Clear();
                                    DynamicGUI dynamicGroup = new DynamicGUI(theGroup);
                                    if (dynamicGroup != null)
                                    {
                                        int nRowIndex = 0;
                                        // Charge keys start at 100 and rise by one for each setup.
                                        // The same number names the label, the Modify link and the
                                        // hashtable entry of that charge.
                                        int nInitialDepositChargeID = 100;
                                        dynamicGroup.SetToDefaultParent();

                                        #region loop for initial deposit charge(s) setup.
                                        // With two setups, the heading takes the first rows and
                                        // nRowIndex jumps to 2, so the charges use rows 2 and 3
                                        // with keys 100 and 101. A single setup has no heading and
                                        // uses row 0 with key 100.
                                        if (line_item_setup_coll.Count > 1) // For more than 1 Line Item.
                                        {
                                            result += dynamicGroup.AddLabel("InitialDepositHeading", "<B>Following Initial Deposit Charges apply for the Business Type selected</B>",
                                                NullDefault.StringDefault, true, DynamicGUI.ControlAlignment.Center, true, 0, NullDefault.StringDefault, true);
                                            nRowIndex += 2;
                                        }
                                        // The loop does not stop on failure. Later iterations
                                        // create components, but each step after that is guarded
                                        // by result.IsSuccess.
                                        foreach (ILineItemSetup line_item_setup in line_item_setup_coll) // Loop through all Initial Deposit Charge Setups.
                                        {

                                            double value = 0.0;
                                            string strUnitOfMeasure = NullDefault.StringDefault;
                                            decimal outSubtotal = 0;

                                            // Each charge gets its own detail collection, which is
                                            // stored in the hashtable under that charge's key.
                                            ICalculationDetailCollection calcDetails = NewComponent(m_CALCDETAILSMoniker, CurrentUser) as ICalculationDetailCollection;
                                            if (calcDetails != null)
                                            {
                                                IDepositCharge depCharge = NewComponent(m_DEPOSITCHARGEMoniker, CurrentUser) as IDepositCharge;

                                                if (depCharge != null)
                                                {
                                                    depCharge.LineItemSetup.LineItemSetupKey = line_item_setup.LineItemSetupKey; // matching the ID; Initial Deposit Charge Setup to DepositCharge.
                                                    // The setup is loaded into the charge only when its
                                                    // key is greater than 1.
                                                    if (depCharge.LineItemSetup.LineItemSetupKey > 1)
                                                    {
                                                        result += depCharge.LineItemSetup.LoadByKey(); // Load the Line Item Setup to DepositCharge obj.
                                                    }

                                                    #region setting other parameters of the deposit charge obj.
                                                    if (result.IsSuccess)
                                                    {
                                                        // Each new charge records the current employee, the
                                                        // current server date and time, the account key and
                                                        // the setup's default quantity before it is
                                                        // calculated.
                                                        depCharge.ChargedBy.EmployeeID = CurrentUser.Employee.EmployeeID; // Set employee ID in Deposit Charge.
                                                        depCharge.ChargedDateTime = ServerApplication.GetDateNow(); // Set current Date and Time in Deposit Charge.
                                                        depCharge.Account.AccountKey = acct.AccountKey; // Set current account key in Deposit Charge.
                                                        depCharge.Quantity = (double)line_item_setup.DefaultQuantity; // Set current default quantity.

                                                        // CalculateInitialDepositCharge returns the value,
                                                        // unit of measure, subtotal and calculation details
                                                        // through its ref parameters.
                                                        result += line_item_setup.CalculateInitialDepositCharge(acct, prevAcct, ref value, ref strUnitOfMeasure, ref outSubtotal, ref calcDetails);
                                                    }

                                                    if (result.IsSuccess)
                                                    {
                                                        depCharge.Value = value;													// Set Charge Value in Deposit Charge.
                                                        depCharge.UnitOfMeasure = strUnitOfMeasure;												// Set UnitOfMeasure in Deposit Charge.
                                                        depCharge.Subtotal = outSubtotal;													// Set Sub Total in Deposit Charge.
                                                    }

                                                    double calculatedAmount = NullDefault.DoubleDefault;

                                                    if (result.IsSuccess)
                                                    {
                                                        // This uses the same rounding step as Calculate.
                                                        // With a subtotal of 25 and a default quantity of 2,
                                                        // RoundedAmount receives 50.0 and returns the amount
                                                        // in calculatedAmount.
                                                        calculatedAmount = (double)depCharge.Amount;
                                                        result += line_item_setup.RoundedAmount(((double)depCharge.Subtotal * depCharge.Quantity), ref calculatedAmount);
                                                    }

                                                    if (result.IsSuccess)
                                                    {
                                                        depCharge.Amount = Convert.ToDecimal(calculatedAmount);
                                                        // The key is assigned before the charge is added, so
                                                        // the account's charge matches the label, link and
                                                        // hashtable entry made for it.
                                                        depCharge.DepositChargeKey = nInitialDepositChargeID;
                                                        // The charge is added to the account's in-memory
                                                        // collection, which Done later passes to
                                                        // ManageDepositCharge.
                                                        result += acct.DepositCharges.Add(depCharge);
                                                    }
                                                    if (result.IsSuccess)
                                                    {
                                                        htLineItemRates.Add(nInitialDepositChargeID, calcDetails);
                                                        // The same table object is saved after each add, so
                                                        // the last save holds every charge's details.
                                                        this.SaveStateValue(m_SVHTLINEITEMRATES, htLineItemRates);

                                                    }
                                                    #endregion
                                                }
                                                else
                                                {
                                                    // A failed result here makes the label and link
                                                    // steps below skip, because each one checks
                                                    // result.IsSuccess.
                                                    result += new Result(this, ResultCodesApplet.FAILEDLoad,
                                                        ResultSeverity.Critical, "Unable to create component in RenderInitialDepositChargePage().");
                                                }
                                                #region creating labels for initial deposit charge(s).
                                                if (result.IsSuccess)
                                                {
                                                    dynamicGroup.SetToDefaultParent();
                                                    // The two-slot template holds the label and the
                                                    // Modify link. Without override rights the template
                                                    // has only one slot, for the label.
                                                    if (acct.BusinessType.AllowInitialDepositChargeOverride)
                                                    {
                                                        result += dynamicGroup.AddTextTemplate("ttInitialDeposit" + nRowIndex.ToString(), "{0} {1}",
                                                               600, true, 1, nRowIndex);
                                                    }
                                                    else
                                                    {
                                                        result += dynamicGroup.AddTextTemplate("ttInitialDeposit" + nRowIndex.ToString(), "{0}",
                                                               600, true, 1, nRowIndex);
                                                    }
                                                }
                                                if (result.IsSuccess)
                                                {
                                                    dynamicGroup.SetParent("ttInitialDeposit" + nRowIndex.ToString());
                                                    string strLabel = NullDefault.StringDefault;
                                                    // The label is either "code : amount" or the
                                                    // localized single-charge sentence.
                                                    // OnCloseModifyInitialDepositPage parses these two
                                                    // forms differently.
                                                    if (line_item_setup_coll.Count > 1)
                                                    {
                                                        strLabel = line_item_setup.Code + " : " + depCharge.Amount.ToString("C");
                                                    }
                                                    else
                                                    {
                                                        result += ServerApplication.Strings.LoadLocalString(ref strLabel, this, "InitialDepositLabel",
                                                             depCharge.Amount.ToString("C"));
                                                    }
                                                    // The label name is m_INITIALDEPOSITLabel plus the
                                                    // charge key. OnCloseModifyInitialDepositPage finds
                                                    // the label by this name and rewrites its amount.
                                                    result += dynamicGroup.AddLabel(m_INITIALDEPOSITLabel + nInitialDepositChargeID.ToString(), strLabel, NullDefault.StringDefault, true,
                                                        DynamicGUI.ControlAlignment.Center, false, 0, "Initial Deposit Charge", true);
                                                }
                                                #endregion
                                                #region Display the link "Modify" on Page for every initial deposit charge.
                                                //Display the link based on overriding dependent variable.
                                                if (result.IsSuccess &&
                                                   acct.BusinessType.AllowInitialDepositChargeOverride)
                                                {
                                                    // The link name is m_MODIFYLabel plus the charge
                                                    // key, and a click calls
                                                    // OnClickModifyInitialDepositLink. That handler
                                                    // recovers the key by removing the prefix from
                                                    // SourceID.
                                                    result += dynamicGroup.AddLabel(m_MODIFYLabel + nInitialDepositChargeID.ToString(), "<font color=Black>Modify</font>", "OnClickModifyInitialDepositLink",
                                                        true, DynamicGUI.ControlAlignment.Center, false, 0, "Modify Initial Deposit Charge", true);
                                                    if (result.IsSuccess)
                                                    {
                                                        // When the link is found, it gets InfoViewerEnabled
                                                        // and the BoldBlackText style.
                                                        Label modifyLinkControl = (Label)FindControl(m_MODIFYLabel + nInitialDepositChargeID.ToString());

                                                        if (modifyLinkControl != null)
                                                        {
                                                            modifyLinkControl.InfoViewerEnabled = true;
                                                            modifyLinkControl.CssClass = "BoldBlackText";
                                                        }
                                                    }
                                                }
                                                #endregion
                                                // The key advances only when a detail collection was
                                                // created. The row index below advances for every
                                                // setup.
                                                nInitialDepositChargeID += 1;
                                            }
                                            nRowIndex += 1;
                                        }
                                        #endregion

                                        #region Display Surity Bond Link & Label on Initial Deposit Charge Confirmation Page.

                                        // The surety-bond prompt is added only when the account
                                        // class allows surety bonds.
                                        if (result.IsSuccess &&
                                            acct.Class.AllowSuretyBond)
                                        {
                                            result += AddSuretyBondLabel();
                                        }
                                        #endregion
                                    }
                                }
                            }
                        }
                        else
                        {
                            result += new Result(this, ResultCodesApplet.FAILEDLoad,
                                                 ResultSeverity.Critical, "Unable to create component in RenderInitialDepositChargePage().");
                        }
                    }
                }
                else
                {
                    result += new Result(this, ResultCodesApplet.FAILEDLoad,
                                         ResultSeverity.Critical, "Unable to create component in RenderInitialDepositChargePage().");
                }
            }
            else
            {
                result += new Result(this, ResultCodesApplet.FAILEDLoad,
                                     ResultSeverity.Critical, "Unable to create component in RenderInitialDepositChargePage().");
            }
            return result;
        }

        #region Surity Bond Methods.
        /// <summary>
        /// Method to AddSuretyBond Label
        /// </summary>
        /// <returns></returns>
        private Result AddSuretyBondLabel()
        {
            Result result = Result.Success;

            IAccount acct = CompList.GetByID(m_ACCOUNT) as IAccount;
            if (acct != null)
            {
                GroupArea suretyBondGroup = FindControl("gaSuretyBond") as GroupArea;
                if (suretyBondGroup != null)
                {
                    // Clearing the group keeps a repeated render from stacking a second prompt.
                    suretyBondGroup.Controls.Clear();
                    DynamicGUI dynamicGuiSuretyBond = new DynamicGUI(suretyBondGroup);
                    //Text Template for Surety Bond Text
                    if (result.IsSuccess)
                    {
                        // The three slots receive, in the order they are added, the prompt, the
                        // Yes link and the No link, all in row 0.
                        result += dynamicGuiSuretyBond.AddTextTemplate("ttSuretyBond", "{0} {1} {2}", 400, false, 0, 0);
                    }
                    if (result.IsSuccess)
                    {
                        TextTemplate ttSuretyBond = (TextTemplate)FindControl("ttSuretyBond");
                        if (ttSuretyBond != null)
                        {
                            // The template becomes the parent only when it is found. Otherwise the
                            // labels go under whatever parent the helper has at that point.
                            dynamicGuiSuretyBond.SetParent("ttSuretyBond");
                        }
                    }
                    //Label to ask wheater suretyBond to be created or not.
                    if (result.IsSuccess)
                    {
                        result += dynamicGuiSuretyBond.AddLabel("lblSuretyBondPrompt", "Do you want to create Surety Bond",
                            NullDefault.StringDefault, true, DynamicGUI.ControlAlignment.Center, true, 0, "Surity Bond", true);
                    }
                    // Add "Yes" and "No" link to the Label
                    if (result.IsSuccess)
                    {
                        // A click on Yes calls OnClickYesSuretyBond.
                        result += dynamicGuiSuretyBond.AddLabel(m_YESLabel, "<font color=Black>Yes</font>", "OnClickYesSuretyBond",
                            true, DynamicGUI.ControlAlignment.Center, false, 0, NullDefault.StringDefault, true);
                        if (result.IsSuccess)
                        {
                            Label yesLinkControl = (Label)FindControl(m_YESLabel);
                            if (yesLinkControl != null)
                            {
                                yesLinkControl.InfoViewerEnabled = true;
                                yesLinkControl.CssClass = "BoldBlackText";
                            }
                        }
                        if(result.IsSuccess)
                        {
                            // A click on No calls OnClickNoSuretyBond, which clears the bond state
                            // and rewrites the number label.
                            result += dynamicGuiSuretyBond.AddLabel(m_NOLabel, "<font color=Black>No</font>", "OnClickNoSuretyBond",
                            true, DynamicGUI.ControlAlignment.Center, false, 0, NullDefault.StringDefault, true);
                        }
                        if (result.IsSuccess)
                        {
                            Label noLinkControl = (Label)FindControl(m_NOLabel);
                            if (noLinkControl != null)
                            {
                                // The No link gets InfoViewerEnabled false, while the Yes link
                                // above gets true.
                                noLinkControl.InfoViewerEnabled = false;
                                noLinkControl.CssClass = "BoldBlackText";
                            }
                        }                       
                        if (result.IsSuccess)
                        {
                            // Returning to the default parent makes the number template a sibling
                            // of the prompt template, placed in row 1.
                            dynamicGuiSuretyBond.SetToDefaultParent();
                            if (result.IsSuccess)
                            {
                                result += dynamicGuiSuretyBond.AddTextTemplate("ttSuretyBondNumber", "{0}", 400, false, 0, 1);
                            }
                            if (result.IsSuccess)
                            {
                                dynamicGuiSuretyBond.SetParent("ttSuretyBondNumber");
                            }
                            if (result.IsSuccess)
                            {
                                // This starting text stays until OnClickNoSuretyBond replaces it
                                // with the localized "NoDepositChargeSelected" string.
                                result += dynamicGuiSuretyBond.AddLabel("lblSuretyBondNumber", "No Surety Bond has been created or selected.",
                                    NullDefault.StringDefault, true, DynamicGUI.ControlAlignment.Center, true, 0, NullDefault.StringDefault, true);
                            }
                        }
                    }
                }
            }
            else
            {
                result += new Result(this, ResultCodesApplet.FAILEDLoad,
                                     ResultSeverity.Critical, "Unable to create component in AddSuretyBondLabel().");
            }
            return result;
        }
        #endregion
        #endregion

        #region Direct Debit
        /// <summary>
        /// Populates the list of units of measures
        /// </summary>
        /// <returns></returns>
        private Result AddUnitOfMeasurementsToDropDown()
        {
            Result result = Result.Success;

            // If the service component cannot be created, the method returns success and adds
            // nothing.
            ILineItemSetupServiceDefinitions lineItemSetup = ServerApplication.NewComponent("Welririx.Billing.LineItemSetupServiceDefinitions", CurrentUser) as ILineItemSetupServiceDefinitions;
            if (lineItemSetup != null)
            {
                //Get the unit of measures
                DataTable uomList = new DataTable();

                // GetUnitOFMeasurementList fills the table through its ref parameter.
                result += lineItemSetup.GetUnitOFMeasurementList(ref uomList);

                if (result.IsSuccess)
                {
                    // Items are appended to whatever the drop-down already holds.
                    DropDownBox dropDownBox = FindControl("ddAverageUsageUOM") as DropDownBox;

                    if (dropDownBox != null)
                    {
                        //populate the UOM drop down box
                        string strUOMName;

                        foreach (DataRow row in uomList.Rows)
                        {
                            // The first column of each row is used as both the item's text and its
                            // value.
                            strUOMName = Converter.CastToString(row[0]);

                            dropDownBox.Items.Add(new DropDownItem(strUOMName, strUOMName, NullDefault.StringDefault));
                        }
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// Gets the Business Attributes in the AccountClass object
        /// </summary>
        /// <returns></returns>
        private Result GetAccountClassBusinessInformation(out bool p_bIsBusiness)
        {
            Result result = Result.Success;

            // The out value is set to the default first, so it keeps the default on every path
            // that does not load data.
            p_bIsBusiness = NullDefault.BoolDefault;

            IAccount account = CompList.GetByID(m_ACCOUNT) as IAccount;
            if (account != null)
            {

                IAddressAccountFields addressAccountFields = NewComponent("Welririx.Billing.AddressAccountFields", CurrentUser) as IAddressAccountFields;
                // If the fields component cannot be created, the method returns success and the
                // flag keeps its default.
                if (addressAccountFields != null)
                {

                    // The account class is looked up through the fields stored for the current
                    // account's address.
                    result += addressAccountFields.LoadAddressAccountFields(account.Address.AddressKey);

                    if (result.IsSuccess)
                    {
                        // A successful load that finds no data leaves the flag at its default.
                        if (!result.IsNoDataFound)
                        {
                            p_bIsBusiness = addressAccountFields.AccountClass.IsBusiness;
                        }
                    }
                    else
                    {
                        // A failed load gets a second critical result added to the failure it
                        // already returned.
                        result += new Result(this, ResultCodesApplet.NULLComponent,
                                           ResultSeverity.Critical, "Null component AddressAccountFields in getAccountClassBusinessInfomation().");
                    }
                }
            }
            else
            {
                result += new Result(this, ResultCodesApplet.NULLComponent,
                                 ResultSeverity.Critical, "Null component Account in getAccountClassBusinessInfomation().");
            }

            return result;
        }


        /// <summary>
        /// Direct Debit Yes Option Has Been Clicked
        /// </summary>
        /// <returns></returns>
        public Result OnclickDirectDebitYes()
        {
            Result result = Result.Success;
            //Clear IdentityBanking Component from the CompCollection
            IAccountDirectDebit objAcctDirDebit = CompList.GetByID(m_ACCOUNTDIRECTDEBIT) as IAccountDirectDebit;
            if (objAcctDirDebit != null)
            {
                result += objAcctDirDebit.Clear();
            }
            //Clear the bank acct component
            IIdentityBanking objBank;
            if (result.IsSuccess)
            {
                objBank = CompList.GetByID(m_IDENTITYBANKING) as IIdentityBanking;
                if (objBank != null)
                {

                    result += objBank.Clear();
                }
            }
            //get the decorator id for loading the new applet
            string strDecoratorID = NullDefault.StringDefault;
            if (result.IsSuccess)
            {
                // The decorator ID of the Yes link names the container. OnclickDirectDebitNo uses
                // the same link, so both handlers swap the same UCCDirectDebitDetails region.
                result += GetDecoratorID(m_DirectDebitYes, out strDecoratorID);
            }
            //Swap the view showing the controls for entering the Direct Debit Details
            if (result.IsSuccess)
            {
                // The detail view is swapped in before the cycle steps that look up
                // ddbDirectDebitCycle.
                result += SwapView(strDecoratorID + "UCCDirectDebitDetails", PagePath + "/MoveInAccountDirectDebitPageDetail.ascx");
            }
            //Load the direct debit cycle list
            if (result.IsSuccess)
            {
                result += LoadDDCycle();
            }
            //Change the Direct Debit Date Label
            if (result.IsSuccess)
            {
                // A direct cast is used and SelectedValue is read at once, so the drop-down must
                // be found here or the property access throws.
                DropDownBox ddbDirectDebitCycle = (DropDownBox)FindControl("ddbDirectDebitCycle");
                result += DisplayCycle(Converter.CastToInt(ddbDirectDebitCycle.SelectedValue));
            }
            //Enable/Disable the Donation Label
            if (result.IsSuccess)
            {
                result += EnableDonation();
            }
            //This is for bolding direct debit label
            if (result.IsSuccess)
            {
                // Yes is bolded and the previous and No options are reset, then the Yes/No links
                // are updated for the Yes choice.
                result += SetSelectedControlBold(m_DirectDebitYes);
            }
            //For Reverting the previous label.
            if (result.IsSuccess)
            {
                result += SetSelectedControlNormal(m_DirectDebitPrevious);
            }
            if (result.IsSuccess)
            {
                result += SetSelectedControlNormal(m_DirectDebitNo);
            }

            if (result.IsSuccess)
            {
                result += ChangeYesNoDirectDebitLinks(m_DirectDebitYes);
            }
            return result;
        }
        #region Direct Debit Cycle
        /// <summary>
        /// Display the Cycle in correct format.
        /// </summary>
        /// <param name="nCycle"></param>
        /// <returns></returns>
        private Result DisplayCycle(int nCycle)
        {
            Result result = Result.Success;

            string strCycle = NullDefault.StringDefault;
            string strMessage = NullDefault.StringDefault;

            // A cycle equal to NullDefault.IntDefault means no day was chosen, and the run text
            // shows the bill-due-date message instead of an ordinal.
            if (nCycle != NullDefault.IntDefault)
            {
                // Only 1, 21, 31, 2, 22, 3 and 23 get "st", "nd" and "rd"; every other day, including
                // 11, 12 and 13, ends in "th". For example, 22 gives "22nd" and 12 gives "12th".
                if (nCycle == 1 || nCycle == 21 || nCycle == 31)
                {
                    strCycle = nCycle.ToString() + "st";
                }
                else if (nCycle == 2 || nCycle == 22)
                {
                    strCycle = nCycle.ToString() + "nd";
                }
                else if (nCycle == 3 || nCycle == 23)
                {
                    strCycle = nCycle.ToString() + "rd";
                }
                else
                {
                    strCycle = nCycle.ToString() + "th";
                }
                // The localized "DirectDebitRunDayofMonth" string is filled in with the ordinal,
                // such as "22nd". A page command then sets it as the TextValue of
                // edDirectDebitRun.
                strMessage = ServerApplication.Strings.LoadLocalString("DirectDebitRunDayofMonth", this, strCycle);
                result += Page.AddCommand(new CmdSetControlAttribute(GetDecoratedName("edDirectDebitRun"), "TextValue", strMessage));
            }
            else
            {
                strMessage = ServerApplication.Strings.LoadLocalString("DirectDebitOnBillDueDate", this);
                result += Page.AddCommand(new CmdSetControlAttribute(GetDecoratedName("edDirectDebitRun"), "TextValue", strMessage));
            }
            return result;
        }

        /// <summary>
        /// Called when DD Cycle is changed.
        /// </summary>
        /// <returns></returns>
        public Result OnSelectDDCycle()
        {
            Result result = Result.Success;
            try
            {
                // Reads the value of the control whose name contains ddbDirectDebitCycle and
                // converts it to a day number.
                int nCycle = Converter.CastToInt(GetControlValueContaining("ddbDirectDebitCycle"));
                result += DisplayCycle(nCycle);
            }
            catch (Exception e)
            {
                // The exception replaces the result instead of being added to it, so any earlier
                // result in this call is lost.
                result = new Result(this, ResultCodesApplet.FAILEDOperation, ResultSeverity.Critical, e.Message + " Error in OnSelectDDCycle()");
            }
            return result;
        }
        #endregion

        /// <summary>
        /// Direct Debit No Options Has Been Clicked.
        /// </summary>
        /// <returns></returns>
        public Result OnclickDirectDebitNo()
        {
            Result result = Result.Success;
            //Clear IdentityBanking Component from the CompCollection
            IAccountDirectDebit objAcctDirDebit = CompList.GetByID(m_ACCOUNTDIRECTDEBIT) as IAccountDirectDebit;
            if (objAcctDirDebit != null)
            {
                result += objAcctDirDebit.Clear();
            }
            //Clear the bank acct component
            IIdentityBanking objBank;
            if (result.IsSuccess)
            {
                objBank = CompList.GetByID(m_IDENTITYBANKING) as IIdentityBanking;
                if (objBank != null)
                {

                    result += objBank.Clear();
                }
            }

            string strDecoratorID = NullDefault.StringDefault;
            if (result.IsSuccess)
            {
                result += GetDecoratorID(m_DirectDebitYes, out strDecoratorID);
            }

            if (result.IsSuccess)
            {
                // The blank view replaces the direct-debit details in the same region that
                // OnclickDirectDebitYes fills.
                result += SwapView(strDecoratorID + "UCCDirectDebitDetails", PagePath + "/MoveInAccountBlank.ascx");
            }

            if (result.IsSuccess)
            {
                // No is bolded and the Yes and previous options are reset, then the links are
                // updated for the No choice.
                result += SetSelectedControlBold(m_DirectDebitNo);
            }

            if (result.IsSuccess)
            {
                result += SetSelectedControlNormal(m_DirectDebitYes);
            }
            if (result.IsSuccess)
            {
                result += SetSelectedControlNormal(m_DirectDebitPrevious);
            }
            if (result.IsSuccess)
            {
                result += ChangeYesNoDirectDebitLinks(m_DirectDebitNo);
            }

            return result;
        }
        #endregion


    }
}
