/*
 * Builds the dynamic parts of the move-in account screen and reads seasonal dates back from it. It
 * renders the customer identification and contact sections, the ordered search-parameter boxes and
 * the seasonal address heading and details, and runs the address search query. Rendering works by
 * swapping named user-control slots, each a decorator ID followed by a slot name, to a given .ascx
 * through SwapView, and a blank control is loaded wherever a section must stay hidden. Display
 * choices come from the IMoveInSetup and IAccountContact components, fetched from CompList by ID.
 * Most methods thread one Result through their steps with +=, and each later step runs only while
 * IsSuccess holds, so the first failure skips the remaining steps and is returned to the caller.
 */
using System;
using Welririx.Core;
using Welririx.Core.Data;
using Welririx.Core.Data.Paging;
using Welririx.Core.Business;
using Welririx.Resources;
using Welririx.UI.Web;
using Welririx.UI.Web.Controls;
using System.Web;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using System.Web.UI;

namespace Welririx.Billing
{
	/// <summary>
	/// Code-behind for ManageMoveInAccountApplet
	/// </summary>
	public partial class ManageMoveInAccountApplet : ChildVisualApplet
	{
        #region Private Methods

        /// <summary> 
		/// Handles the rendering for the customer information section.
		/// </summary>
		/// <param name="p_sDecoratorID"></param>
		/// <param name="p_bShowCustomerFields"></param>
		/// <param name="p_bShowCustomerAlerts"></param>                
		/// <param name="p_ShowComments"></param>                
		/// <returns>Result object</returns>      
        private Result RenderCustomerIdentification(string p_sDecoratorID, bool p_bShowCustomerFields, 
                                                    bool p_bShowCustomerAlerts, MoveInShowFields p_ShowComments)
        {
            Result rslt = Result.Success;
            
            // The heading is swapped in whatever p_bShowCustomerFields says; the flag is only
            // passed on to choose its help links, so hidden customer fields still leave a visible
            // heading.
            rslt += RenderCustomerIdentificationHeading(p_sDecoratorID, p_bShowCustomerFields);

            if (rslt.IsSuccess)
            {               
                // Details, with the alert and comment settings, load only when the caller asked to
                // show customer fields and the heading step succeeded; otherwise the section shows
                // the heading alone.
                if (p_bShowCustomerFields == true)
                {
                    rslt += LoadCustomerIdentificationDetails(p_sDecoratorID,p_bShowCustomerAlerts, p_ShowComments);
                }
            }

            return rslt;
        }
        /// <summary> 
		/// Swap and load the control for customer identification heading based on the information we have in page setup.
		/// </summary>
		/// <param name="p_sDecoratorID">The decorator ID.</param>
		/// <param name="p_bShowCustomerFields">Indicator to show customer fields.</param>
		/// <returns>Result object</returns>
        private Result RenderCustomerIdentificationHeading(string p_sDecoratorID, bool p_bShowCustomerFields)
        {
            Result rslt = Result.Success;            
            // The slot name is the decorator ID followed by the heading slot name, so the same
            // heading control can be placed under whichever decorator the caller passes in.
            rslt += this.SwapView(p_sDecoratorID + m_CUSTOMERIDENTIFICATIONHEADINGUserControl, PagePath + @"/MoveInAccountCustomerIdentificationHeading.ascx");
            
            if (rslt.IsSuccess)
            {
                // Help links load only after the heading control has been swapped in successfully;
                // a failed swap skips them and its error is returned.
                rslt += LoadCustomerIdentificationHelpLinks(p_bShowCustomerFields);
            }                
            return rslt;
        }
         
		// Renders the customer information section with the controls that correspond
		// to the parameters on the page setup
		/// <summary> 
		/// Handles the rendering for the customer information section.
		/// </summary>
		/// <param name="p_sDecoratorID"></param>
		/// <param name="p_bForExistingCustomer"></param>
		/// <returns>Result object</returns>        
        private Result RenderCustomerInformationSection(string p_sDecoratorID, bool p_bForExistingCustomer)
        {       
            Result rslt = Result.Success;

            // The setup component supplies every display switch used below; if nothing is
            // registered under m_MOVEINSETUP, or it is not an IMoveInSetup, the cast gives null
            // and the method returns an error without rendering anything.
            IMoveInSetup objMoveInSetup = CompList.GetByID(m_MOVEINSETUP) as IMoveInSetup;

            if (objMoveInSetup != null)
            {
                if (p_bForExistingCustomer == true)
                {
                    // For an existing customer, whether identification fields show follows the
                    // setup's existing-customer switch, and the comment display follows the
                    // existing-customer comment setting.
                    rslt += this.RenderCustomerIdentification(p_sDecoratorID,
                                                                objMoveInSetup.ShowExistingCustomerFields,
                                                                objMoveInSetup.ShowCustomerAlerts,
                                                                objMoveInSetup.ShowCommentsForExistingCustomer);
                }
                else
                {
                    // A new customer always gets the identification fields, because true is passed
                    // in place of a setup switch; alerts still follow the setup and comments
                    // follow the new-customer setting.
                    rslt += this.RenderCustomerIdentification(p_sDecoratorID,
                                                                true,
                                                                objMoveInSetup.ShowCustomerAlerts,
                                                                objMoveInSetup.ShowCommentsForNewCustomer);
                }

                if (rslt.IsSuccess)
                {
                    // Contact information renders only after identification succeeded, and it
                    // receives the same setup object and existing-customer flag so both sections
                    // follow one set of switches.
                    rslt += RenderContactInformation(p_sDecoratorID, p_bForExistingCustomer, objMoveInSetup);
                }
                
            }
            else
            {
                // The error names this method so a missing setup component can be traced from the
                // returned Result.
                rslt += new Result(this, ResultCodesApplet.NULLComponent, ResultSeverity.Error, "Null MoveInSetup object in RenderCustomerInformationSection().");
            }   

            return rslt;
        }


        /// <summary> 
		/// Calls subroutine to to set Comments ToolTip for store Additional Comments.
		/// </summary>
		/// <param name="p_CommentsDisplayType"></param>
		/// <returns>Result object</returns>        
        private Result  RenderContactComments(MoveInShowFields p_CommentsDisplayType)
        {
            Result rslt = Result.Success;
            // Stays at its default unless the setting is Yes, or Dynamic with a non-empty stored
            // comment; No and any value not tested below leave it unchanged.
            bool bCommentsExist = NullDefault.BoolDefault;

            if (p_CommentsDisplayType == MoveInShowFields.Yes)
            {
                bCommentsExist = true;                
            }
            else if (p_CommentsDisplayType == MoveInShowFields.No)
            {
                // With No the additional-comments label is hidden, but
                // DisplaySeasonalAddressComments below still runs, with the flag at its default.
                rslt += base.SetControlAttribute(m_ADDCOMMENTSSALabel, "Visible", false);
            }
            else if (p_CommentsDisplayType == MoveInShowFields.Dynamic)
            {
                // Dynamic decides from data: comments count as existing only when the stored
                // contact's Comments text has at least one character.
                IAccountContact objAccountContact = CompList.GetByID(m_ACCOUNTCONTACT) as IAccountContact;           
                
                if (objAccountContact != null)
                {        
                    if (objAccountContact.Contact.Comments.Length > 0)
                    {
                        bCommentsExist = true;                        
                    }  
                }
                else
                {
                    // Without an account contact the Dynamic case cannot be decided, so an error
                    // is recorded and the comments display step below is skipped.
                    rslt += new Result(this, ResultCodesApplet.NULLComponent, ResultSeverity.Error, "AccountContact object not found in RenderContactComments()."); 
                }
            }
            
            if (rslt.IsSuccess)
            {
                // Runs for every setting as long as no error was recorded; the flag tells it
                // whether comments are to be treated as present.
                rslt += DisplaySeasonalAddressComments(bCommentsExist);
            }
            
            return rslt;
        }



        /// <summary> 
		/// This method will be used to add the controls to group area based on the comparison
		/// of control with nth item in MoveinSetup page 
		/// </summary>
		/// <param name="p_objMoveInSetup"></param>
		/// <param name="p_dgSearchParameter">Dynamic GUI for the search parameter group area.</param>
		/// <param name="p_iLength">Length of the controls.</param>
		/// <param name="p_iTop">Top position</param> 
		/// <param name="p_iSpaces">Calculated left</param>
		/// <returns>Result object</returns>
        private Result RenderFirstName(IMoveInSetup p_objMoveInSetup, DynamicGUI p_dgSearchParameter, 
                                                int p_iLength, ref int p_iTop, out int p_iSpaces)
        {
            Result rslt = Result.Success;
            // The out value is set first so it has a value on every path, including a failed add
            // or a control that cannot be found.
            p_iSpaces = NullDefault.IntDefault;
            

            EditBox objEditBox = null;
            // p_iTop is copied into a local and never written back, so the caller's position
            // counter is not changed by this method.
            int iTop = p_iTop;

            // AddEditBox places the box on row iTop - 1 with a label of width p_iLength * 7
            // showing the setup's first-name title and a total width of p_iLength * 7 + 200; for
            // p_iLength 10 that is a 70 label within 270.
            rslt += p_dgSearchParameter.AddEditBox(m_FIRSTNAMEEditBox, NullDefault.StringDefault, false, 30, NullDefault.StringDefault, 
                                                                NullDefault.StringDefault, EditBox.TextFormats.Normal, 
                                                                false, true, p_iLength * 7 + 200, NullDefault.StringDefault, 
                                                                NullDefault.StringDefault, NullDefault.StringDefault, 
                                                                NullDefault.StringDefault, 
                                                                p_objMoveInSetup.FirstNameTitleForSearchParameter, 
                                                                "Search Parameter", 
                                                                p_iLength * 7, false, 0, 0, iTop - 1);

            if (rslt.IsSuccess)
            {
                // The box is looked up by ID after adding so its position and size can be
                // overridden; if it is not found, p_iSpaces keeps its default.
                objEditBox = (EditBox)this.FindControl(m_FIRSTNAMEEditBox);
                if (objEditBox != null) 
                {
                    objEditBox.Left = "20px";
                    // The top offset equals iTop * 24 pixels, one 24-pixel row per position: iTop
                    // 1 gives 24px and iTop 3 gives 72px.
                    objEditBox.Top = ((iTop - 1) * 24 + 24) + "px" ;
                    objEditBox.Style[m_POSITIONStyle] = "absolute";
                    // First name is the only search box whose width is forced here, to 300, with
                    // input capped at 35 characters.
                    objEditBox.Width = 300;
                    objEditBox.MaxLength = 35;
                    // p_iSpaces is the box's right edge: Width plus the Left value with its
                    // two-character px suffix removed, so 300 + 20 gives 320.
                    p_iSpaces = Converter.CastToInt(objEditBox.Width.Value) + Converter.CastToInt((objEditBox.Left.Remove(objEditBox.Left.Length - 2)));
                }
            }
                              
            return rslt;
        }         
        /// <summary> 
		/// This method will be used to add the controls to group area based on the comparison
		/// of control with nth item in MoveinSetup page 
		/// </summary>
		/// <param name="p_objMoveInSetup"></param>
		/// <param name="p_dgSearchParameter">Dynamic GUI for the search parameter group area.</param>
		/// <param name="iLength">Length of the controls.</param>
		/// <param name="p_iTop">Top position</param> 
		/// <param name="p_iSpaces">Calculated left</param>
		/// <returns>Result object</returns>
        private Result RenderIDSearchParameter(IMoveInSetup p_objMoveInSetup, DynamicGUI p_dgSearchParameter, int iLength, 
                                                    ref int p_iTop, out int p_iSpaces)
        {
            Result rslt = Result.Success;
            // Set first so the out parameter has a value even when the add fails.
            p_iSpaces = NullDefault.IntDefault;

            int iTop = p_iTop;
            EditBox objEditBox = null;

            // Same layout call as the other search boxes, with a fixed extra width of 40 and the
            // setup's ID title; for iLength 10 the label is 70 and the total width 110.
            rslt += p_dgSearchParameter.AddEditBox(m_SEARCHIDTITLEEditBox, NullDefault.StringDefault, false, 50, 
                                                                NullDefault.StringDefault, NullDefault.StringDefault, 
                                                                EditBox.TextFormats.Normal, false, true, iLength * 7 + 40, 
                                                                NullDefault.StringDefault, NullDefault.StringDefault, 
                                                                NullDefault.StringDefault, NullDefault.StringDefault, 
                                                                p_objMoveInSetup.IDTitleForSearchParameter, 
                                                                "Search Parameter", 
                                                                iLength * 7, false, 0, 0, iTop - 1);

            if (rslt.IsSuccess)
            {
                objEditBox = (EditBox)this.FindControl(m_SEARCHIDTITLEEditBox);
                if (objEditBox != null) 
                {
                    // Left must keep its two-character px suffix, because the right-edge sum below
                    // strips the last two characters before converting.
                    objEditBox.Left = "20px";
                    objEditBox.Top = ((iTop - 1) * 24 + 24) + "px";
                    objEditBox.Style[m_POSITIONStyle] = "absolute";
                    // Input is capped at four characters; the width stays as AddEditBox set it.
                    objEditBox.MaxLength = 4;
                }
                // The right edge here uses whatever width AddEditBox assigned, plus the 20 parsed
                // from Left.
                p_iSpaces = Converter.CastToInt(objEditBox.Width.Value) + Converter.CastToInt((objEditBox.Left.Remove(objEditBox.Left.Length - 2)));
            }
            return rslt;
        }
        /// <summary> 
		/// This method will be used to add the controls to group area based on the comparison
		/// of control with nth item in MoveinSetup page 
		/// </summary>
		/// <param name="p_objMoveInSetup"></param>
		/// <param name="p_dgSearchParameter">Dynamic GUI for the search parameter group area.</param>
		/// <param name="iLength">Length of the controls.</param>
		/// <param name="p_iTop">Top position</param> 
		/// <param name="p_iSpaces">Calculated left</param>
		/// <returns>Result object</returns>
        private Result RenderPhoneSearchParameter(IMoveInSetup p_objMoveInSetup, DynamicGUI p_dgSearchParameter, 
                                                    int iLength, ref int p_iTop, out int p_iSpaces)
        {
            Result rslt = Result.Success;

            p_iSpaces = NullDefault.IntDefault; 
            int iTop = p_iTop;

             EditBox objEditBox = null;

            // Extra width of 115 over the label with the setup's phone title; for iLength 10 the
            // total is 185.
            rslt += p_dgSearchParameter.AddEditBox(m_SEARCHPHONETITLEEditBox, NullDefault.StringDefault, false, 50, 
                                                                NullDefault.StringDefault, NullDefault.StringDefault, 
                                                                EditBox.TextFormats.Normal, false, true, iLength * 7 + 115, 
                                                                NullDefault.StringDefault, NullDefault.StringDefault, 
                                                                NullDefault.StringDefault, NullDefault.StringDefault, 
                                                                p_objMoveInSetup.PhoneTitleForSearchParameter, 
                                                                "Search Parameter", 
                                                                iLength * 7, false, 0, 0, iTop - 1);

            if (rslt.IsSuccess)
            {
                objEditBox = (EditBox)this.FindControl(m_SEARCHPHONETITLEEditBox);
                if (objEditBox != null) 
                {
                    objEditBox.Left = "20px";
                    objEditBox.Top = ((iTop - 1) * 24 + 24) + "px" ;
                    objEditBox.Style[m_POSITIONStyle] = "absolute";
                    objEditBox.MaxLength = 30;
                    // The 30-character cap and phone-number formatting are applied after creation
                    // and replace the Normal format passed to AddEditBox.
                    objEditBox.FormatType = EditBox.TextFormats.PhoneNumber;
                }
                // Right edge is the assigned width plus 20, computed the same way as for the other
                // boxes.
                p_iSpaces = Converter.CastToInt(objEditBox.Width.Value) + Converter.CastToInt((objEditBox.Left.Remove(objEditBox.Left.Length - 2)));
            }
                return rslt;
        }
        /// <summary> 
		/// This method will be used to add the controls to group area based on the comparison
		/// of control with nth item in MoveinSetup page 
		/// </summary>
		/// <param name="p_objMoveInSetup"></param>
		/// <param name="p_dgSearchParameter">Dynamic GUI for the search parameter group area.</param>
		/// <param name="iLength">Length of the controls.</param>
		/// <param name="p_iTop">Top position</param> 
		/// <param name="p_iSpaces">Calculated left</param>
		/// <returns>Result object</returns>
        private Result RenderEmailSearchParameter(IMoveInSetup p_objMoveInSetup, DynamicGUI p_dgSearchParameter, 
                                                    int iLength, ref int p_iTop, out int p_iSpaces)
        {
            Result rslt = Result.Success;
            p_iSpaces = NullDefault.IntDefault; 
            int iTop = p_iTop;

            EditBox objEditBox = null;

            // Extra width of 150 over the label with the setup's e-mail title; for iLength 10 the
            // total is 220.
            rslt += p_dgSearchParameter.AddEditBox(m_SEARCHEMAILTITLEEditBox, NullDefault.StringDefault, false, 50, 
                                                                NullDefault.StringDefault, NullDefault.StringDefault, 
                                                                EditBox.TextFormats.Normal, false, true, iLength * 7 + 150, 
                                                                NullDefault.StringDefault, NullDefault.StringDefault, 
                                                                NullDefault.StringDefault, NullDefault.StringDefault, 
                                                                p_objMoveInSetup.EmailTitleForSearchParameter, 
                                                                "Search Parameter", 
                                                                iLength * 7, false, 0, 0, iTop - 1);

            if (rslt.IsSuccess)
            {
                objEditBox = (EditBox)this.FindControl(m_SEARCHEMAILTITLEEditBox);
                if (objEditBox != null) 
                {
                    objEditBox.Left = "20px";
                    objEditBox.Top = ((iTop - 1) * 24 + 24) + "px" ;
                    objEditBox.Style[m_POSITIONStyle] = "absolute";
                    // Input is capped at 50 characters; the width stays as AddEditBox set it.
                    objEditBox.MaxLength = 50;
                }
                p_iSpaces = Converter.CastToInt(objEditBox.Width.Value) + Converter.CastToInt((objEditBox.Left.Remove(objEditBox.Left.Length - 2)));
            }
            return rslt;
        }
        /// <summary> 
		/// This method will be used to add the controls to group area based on the comparison
		/// of control with nth item in MoveinSetup page 
		/// </summary>
		/// <param name="p_objMoveInSetup"></param>
		/// <param name="p_dgSearchParameter">Dynamic GUI for the search parameter group area.</param>
		/// <param name="iLength">Length of the controls.</param>
		/// <param name="p_iTop">Top position</param> 
		/// <param name="p_iSpaces">Calculated left</param>
		/// <returns>Result object</returns>
        private Result RenderLicenseSearchParameter(IMoveInSetup p_objMoveInSetup, DynamicGUI p_dgSearchParameter, 
                                                    int iLength, ref int p_iTop, out int p_iSpaces)
        {
            Result rslt = Result.Success;
            p_iSpaces = NullDefault.IntDefault; 
            int iTop = p_iTop;

            EditBox objEditBox = null;

            // Extra width of 120 over the label with the setup's license title; for iLength 10 the
            // total is 190.
            rslt += p_dgSearchParameter.AddEditBox(m_SEARCHLICENSETITLEEditBox, NullDefault.StringDefault, false, 50, 
                                                                NullDefault.StringDefault, NullDefault.StringDefault, 
                                                                EditBox.TextFormats.Normal, false, true, iLength * 7 + 120, 
                                                                NullDefault.StringDefault, NullDefault.StringDefault, 
                                                                NullDefault.StringDefault, NullDefault.StringDefault, 
                                                                p_objMoveInSetup.LicenseTitleForSearchParameter, 
                                                                "Search Parameter", 
                                                                iLength * 7, false, 0, 0, iTop - 1);

            if (rslt.IsSuccess)
            {
                objEditBox = (EditBox)this.FindControl(m_SEARCHLICENSETITLEEditBox);
                if (objEditBox != null) 
                {
                    objEditBox.Left = "20px";
                    objEditBox.Top = ((iTop - 1) * 24 + 24) + "px" ;
                    objEditBox.Style[m_POSITIONStyle] = "absolute";
                    // Input is capped at 16 characters; the width stays as AddEditBox set it.
                    objEditBox.MaxLength = 16;
                }
                p_iSpaces = Converter.CastToInt(objEditBox.Width.Value) + Converter.CastToInt((objEditBox.Left.Remove(objEditBox.Left.Length - 2)));
            }
            return rslt;
        }
        /// <summary> 
		/// This method will be used to add the controls to group area based on the comparison
		/// of control with nth item in MoveinSetup page 
		/// </summary>
		/// <param name="p_objMoveInSetup"></param>
		/// <param name="p_dgSearchParameter">Dynamic GUI for the search parameter group area.</param>
		/// <param name="iLength">Length of the controls.</param>
		/// <param name="p_iTop">Top position</param> 
		/// <param name="p_iSpaces">Calculated left</param>
		/// <returns>Result object</returns>
        private Result RenderLastName(IMoveInSetup p_objMoveInSetup, DynamicGUI p_dgSearchParameter, 
                                        int iLength, ref int p_iTop, out int p_iSpaces)
        {
            Result rslt = Result.Success;
            p_iSpaces = NullDefault.IntDefault;
            int iTop = p_iTop;

            EditBox objEditBox = null;
            // Extra width of 318 over the label with the setup's last-name title; for iLength 10
            // the total is 388.
            rslt += p_dgSearchParameter.AddEditBox(m_LASTNAMEEditBox, NullDefault.StringDefault, false, 50, 
                                                                NullDefault.StringDefault, NullDefault.StringDefault, 
                                                                EditBox.TextFormats.Normal, false, true, iLength * 7 + 318, 
                                                                NullDefault.StringDefault, NullDefault.StringDefault, 
                                                                NullDefault.StringDefault, NullDefault.StringDefault, 
                                                                p_objMoveInSetup.LastNameTitleForSearchParameter, 
                                                                "Search Parameter", 
                                                                iLength * 7, false, 0, 0, iTop - 1);

            if (rslt.IsSuccess)
            {
                objEditBox = (EditBox)this.FindControl(m_LASTNAMEEditBox);
                if (objEditBox != null) 
                {
                    objEditBox.Left = "20px";
                    objEditBox.Top = ((iTop - 1) * 24 + 24) + "px" ;
                    objEditBox.Style[m_POSITIONStyle] = "absolute";
                    // Input is capped at 50 characters; unlike first name, the width is not forced
                    // afterwards.
                    objEditBox.MaxLength = 50;
                }
                p_iSpaces = Converter.CastToInt(objEditBox.Width.Value) + Converter.CastToInt((objEditBox.Left.Remove(objEditBox.Left.Length - 2)));
            }
            return rslt;
        }


        /// <summary> 
		/// To render the SearchCallerPrompt control
		/// </summary>
		/// <param name="p_objMoveInSetup">MoveInSetup Object</param>
		/// <param name="p_dgSearchParameter">Dynamic GUI for the search parameter group area.</param>
		/// <returns>Result object</returns>
        private Result RenderSearchCallerPrompt(IMoveInSetup p_objMoveInSetup, DynamicGUI p_dgSearchParameter)
        {
            Result rslt = Result.Success;
            // A text template with a single {0} placeholder and width 760 is added first to hold
            // the prompt label.
            rslt += p_dgSearchParameter.AddTextTemplate("ttSearchCallerPrompt", "{0}", 760, false, 0, 0);
            if (rslt.IsSuccess)
            {
                TextTemplate objTextTemplate = (TextTemplate)this.FindControl("ttSearchCallerPrompt");
                //Display search caller prompt label in proper alignment
                if (objTextTemplate != null)
                {
                    // The template is shifted 17px left of its normal place by relative
                    // positioning, which is the alignment the comment above refers to.
                    objTextTemplate.Style[m_LEFTStyle] = "-17px";
                    objTextTemplate.Style[m_POSITIONStyle] = "relative";
                    // SetParent makes the template the parent for the next added control, so the
                    // prompt label is created inside it rather than directly in the group area.
                    p_dgSearchParameter.SetParent(objTextTemplate.ID);
                    // The label text is the setup's SearchCallerPrompt, so the prompt wording is
                    // set in page setup, not here.
                    rslt += p_dgSearchParameter.AddLabel(m_SEARCHCALLERPROMPTLabel, p_objMoveInSetup.SearchCallerPrompt, NullDefault.StringDefault, true,
                                                    DynamicGUI.ControlAlignment.Left, true, 0, "Search Caller Prompt",
                                                    true);
                }

                if (rslt.IsSuccess)
                {
                    // Help links for the ID search are attached under the template's ID with the
                    // value 1, after the label step succeeded.
                    rslt += LoadHelpLinks(p_dgSearchParameter, MoveInHelpLines.SearchID, 1, objTextTemplate.ID);
                }
            }
            return rslt;
        }
        /// <summary> 
		/// This method will be used to add the controls to group area based on the values
		/// set for this in moveinsetup.
		/// </summary>
		/// <param name="p_objMoveInSetup"></param>
		/// <param name="iLength">Length of the controls.</param>
		/// <returns>Result object</returns>
        private Result RenderSearchParameter(IMoveInSetup p_objMoveInSetup, int iLength)
        {
            Result rslt = Result.Success;            
            int iOrder = NullDefault.IntDefault;            
            int iSpaces = NullDefault.IntDefault;
            int iHeight = 0;

            // If the search parameter group area is not on the page, nothing is rendered and
            // success is returned.
            GroupArea gaControl = this.FindControl(m_SEARCHPARAMETERGroupArea) as GroupArea; 

            if (gaControl != null)
            {              
                // Clearing PositionedControls first removes controls from any earlier render, so
                // rendering again does not add duplicates.
                gaControl.PositionedControls.Clear();
                DynamicGUI dgcontrols = new DynamicGUI(gaControl);

                if (dgcontrols != null)
                {
                    // The caller prompt goes into the outer group area first; the search boxes are
                    // built only after it succeeds.
                    rslt += RenderSearchCallerPrompt(p_objMoveInSetup, dgcontrols);

                    if (rslt.IsSuccess)
                    {

                        // The boxes go into the nested group area gaSearchParameter1 through its
                        // own DynamicGUI; if that area is missing, no boxes are drawn and success
                        // is still returned.
                        GroupArea gaSearchParameter1 = (GroupArea)this.FindControl("gaSearchParameter1");
                        if (gaSearchParameter1 != null)
                        {
                            DynamicGUI dgchildcontrols = new DynamicGUI(gaSearchParameter1);
                            bool bIsStartSearch = false; // to add "Start Search" button
                            // Rows 1 to 6 are walked in order, and each row renders at most one
                            // box: the first in this chain whose Order setting equals the row and
                            // whose Use switch is on. If two parameters share an order number, the
                            // earlier one in the chain wins and the other is never drawn; an order
                            // outside 1 to 6 is never drawn.
                            for (int iRowIndex = 1; iRowIndex <= 6; iRowIndex++)
                            {
                                if (iRowIndex == p_objMoveInSetup.OrderForFirstNameSearchParameter && p_objMoveInSetup.UseFirstNameAsSearchParameter)
                                {
                                    // iOrder counts rendered boxes, not rows, so unused rows leave
                                    // no gap: with only first name at order 2 and phone at order
                                    // 5, phone sits directly below first name.
                                    iOrder++;
                                    rslt += RenderFirstName(p_objMoveInSetup, dgchildcontrols, iLength, ref iOrder, out iSpaces);
                                    // Each rendered box adds 24 to the height, matching the
                                    // 24-pixel step used for its top offset.
                                    iHeight += 24;
                                }
                                else if (iRowIndex == p_objMoveInSetup.OrderForLastNameSearchParameter && p_objMoveInSetup.UseLastNameAsSearchParameter)
                                {
                                    iOrder++;
                                    rslt += RenderLastName(p_objMoveInSetup, dgchildcontrols, iLength, ref iOrder, out iSpaces);
                                    iHeight += 24;
                                }
                                else if (iRowIndex == p_objMoveInSetup.OrderForIDSearchParameter && p_objMoveInSetup.UseIDAsSearchParameter)
                                {
                                    iOrder++;
                                    rslt += RenderIDSearchParameter(p_objMoveInSetup, dgchildcontrols, iLength, ref iOrder, out iSpaces);
                                    iHeight += 24;
                                }
                                else if (iRowIndex == p_objMoveInSetup.OrderForPhoneSearchParameter && p_objMoveInSetup.UsePhoneAsSearchParameter)
                                {
                                    iOrder++;
                                    rslt += RenderPhoneSearchParameter(p_objMoveInSetup, dgchildcontrols, iLength, ref iOrder, out iSpaces);
                                    iHeight += 24;
                                }
                                else if (iRowIndex == p_objMoveInSetup.OrderForEmailSearchParameter && p_objMoveInSetup.UseEmailAsSearchParameter)
                                {
                                    iOrder++;
                                    rslt += RenderEmailSearchParameter(p_objMoveInSetup, dgchildcontrols, iLength, ref iOrder, out iSpaces);
                                    iHeight += 24;
                                }
                                else if (iRowIndex == p_objMoveInSetup.OrderForLicenseSearchParameter && p_objMoveInSetup.UseLicenseAsSearchParameter)
                                {
                                    iOrder++;
                                    rslt += RenderLicenseSearchParameter(p_objMoveInSetup, dgchildcontrols, iLength, ref iOrder, out iSpaces);
                                    iHeight += 24;
                                }

                                // Start Search is added once, on the pass where iOrder equals 1
                                // after a successful render, after the child GUI is returned to
                                // its default parent; if no box renders, the label is never added.
                                if (rslt.IsSuccess && (iOrder == 1)  && !bIsStartSearch)
                                {
                                    bIsStartSearch = true;
                                    dgchildcontrols.SetToDefaultParent();
                                    rslt += dgchildcontrols.AddLabel(m_STARTSEARCHLabel, "Start Search", "OnClickStartSearch", true,
                                    DynamicGUI.ControlAlignment.Right, false, 0, "Start Search", true);
                                }
                                // A failure stops the walk, so later rows are not rendered, but
                                // the area height below is still set from the boxes drawn so far.
                                if (rslt.HasFailed)
                                {
                                    break;
                                }
                            }
                            // Height is 24 per rendered box plus 30; three boxes give 102 and no
                            // boxes give 30.
                            gaSearchParameter1.Height = iHeight + 30;
                        }
                    }

                }

            }
            return rslt;

        }

		/// <summary>
		/// Subroutine to create Search Parameter UserControl
		/// </summary>
		/// <param name="p_sDecoratorID"></param>
		/// <param name="p_objMoveInSetup"></param>
		/// <returns>Result object</returns>
        private Result RenderSearchParameterSection(string p_sDecoratorID, IMoveInSetup p_objMoveInSetup)
        {
            Result rslt = Result.Success;

            // With no setup object, the address search control is loaded into the same slot
            // instead of the parameter search.
            if (p_objMoveInSetup != null)
            {
                int iLength = NullDefault.IntDefault;
                rslt += this.SwapView(p_sDecoratorID + m_SEARCHPARAMETERUserControl, PagePath + @"/MoveInAccountSearchParameter.ascx");
                if (rslt.IsSuccess)
                {
                    // GetLabelOffSetLength fills iLength from the setup, and that value sets every
                    // search box's label width as iLength * 7.
                    rslt += GetLabelOffSetLength(p_objMoveInSetup, ref iLength);
                } 
                if (rslt.IsSuccess)
                {   
                    // Boxes are built only after both the swap and the length lookup succeeded,
                    // since they need the loaded control and the label length.
                    rslt += RenderSearchParameter(p_objMoveInSetup, iLength);
                }
            }
            else
            {
                rslt += this.SwapView(p_sDecoratorID + m_SEARCHPARAMETERUserControl, PagePath + @"/MoveInAccountSearchByAddress.ascx");
            }
            return rslt;
            
        }
       
         /// <summary> 
		/// Subroutine to call the functions to create controls for Seasonal Address.
		/// </summary>
		/// <param name="p_ShowSeasonalAddress">The Customer Seasonal Address Display Type.</param>
		/// <returns>Result object</returns>
		private Result RenderSeasonalAddress(MoveInShowFields p_ShowSeasonalAddress )
		{
			Result rslt = Result.Success;			
			// The defaults mean details hidden and a blank heading, which is the outcome for No
			// and for any value not tested below.
			bool bAddressExists = NullDefault.BoolDefault;
            MoveInShowFields eShowSeasonalAddressHeading = MoveInShowFields.No;           
                        			
			// Collapsed shows the heading in its collapsed form and leaves the details blank.
			if (p_ShowSeasonalAddress == MoveInShowFields.Collapsed)
			{
                eShowSeasonalAddressHeading = MoveInShowFields.Collapsed;
			}
			else if (p_ShowSeasonalAddress == MoveInShowFields.Yes)
			{
                // Yes shows both the heading and the details.
                bAddressExists = true;
                eShowSeasonalAddressHeading = MoveInShowFields.Yes;
			}
			else if (p_ShowSeasonalAddress == MoveInShowFields.Dynamic)
			{    
                // Dynamic decides from the stored contact: a first seasonal address line that
                // differs from the default string shows both, otherwise the heading appears
                // collapsed with the details blank.
                IAccountContact objAccountContact = CompList.GetByID(m_ACCOUNTCONTACT) as IAccountContact;           
                if (objAccountContact != null) 
                {
                    if (objAccountContact.Contact.SeasonalAddressLine1 != NullDefault.StringDefault)
                    {
                        bAddressExists = true;
                        eShowSeasonalAddressHeading = MoveInShowFields.Yes;
                    }
                    else
                    {
                        eShowSeasonalAddressHeading = MoveInShowFields.Collapsed;
                    }
                    
                }
                else
                {
                    // Without an account contact the Dynamic case cannot be decided, so both the
                    // heading and the detail swaps are skipped.
                    rslt += new Result(this, ResultCodesApplet.NULLComponent, ResultSeverity.Error, "AccountContact object not found in RenderSeasonalAddress()."); 
                }
            }
            if (rslt.IsSuccess)
            {   
                // The heading is rendered before the details, and the details run only if the
                // heading step succeeded.
                rslt += RenderSeasonalAddressHeading(eShowSeasonalAddressHeading);
            }
			if (rslt.IsSuccess)
			{   
                rslt += RenderSeasonalAddressDetails(bAddressExists);
			}
			
			return rslt;
		}
        /// <summary> 
		/// Subroutine to start the rendering process for the Seasonal Address Section for either
		/// customers selected from a table or customers being created. The rendering process loads
		/// the UserControls for SeasonalAddress if it is supposed to be visible. If it is supposed
		/// to be invisible then a blank UserControl is loaded as a place holder.
		/// </summary>
		/// <param name="p_bShowSeasonalAddress">The Customer Address Display Type.</param>
		/// <returns>Result object</returns>        
        private Result RenderSeasonalAddressDetails(bool p_bShowSeasonalAddress)
        {
            Result rslt = Result.Success;
            string sDecoratorID = NullDefault.StringDefault;
            // The decorator ID is taken from the customer address edit box, so the seasonal slot
            // is placed under the same decorator as that address.
            rslt += GetDecoratorID(m_CIADDRESSEditBox, out sDecoratorID);

            if (rslt.IsSuccess)
            {
                if (p_bShowSeasonalAddress == true)
                {
                    // Both branches fill the same slot; showing loads the seasonal address
                    // control, and hiding loads the blank control as a placeholder.
                    rslt += this.SwapView(sDecoratorID + m_SEASONALADDRESSUserControl, PagePath + @"/MoveInAccountSeasonalAddress.ascx");                    
                    if (rslt.IsSuccess)
                    {
                       // Effective dates are set only after the seasonal address control has been
                       // swapped in successfully.
                       rslt += this.SetEffectiveDate();
                    }                   
                }
                else
                {
                    rslt +=  this.SwapView(sDecoratorID + m_SEASONALADDRESSUserControl, PagePath + @"/MoveInAccountBlank.ascx");
                }                
            }

            return rslt;
        }


        /// <summary> 
		/// Swap and load the control for Seasonal address heading.
		/// </summary>
		/// <param name="p_eShowSeasonalAddressHeading">The Customer Seasonal address Display Type.</param>
		/// <returns>Result object</returns>
        private Result RenderSeasonalAddressHeading(MoveInShowFields p_eShowSeasonalAddressHeading)
        {
            Result rslt = Result.Success;
            string sDecoratorID = NullDefault.StringDefault;

            // Uses the same address edit box decorator as the details, so the heading and details
            // slots share one decorator.
            rslt += GetDecoratorID(m_CIADDRESSEditBox, out sDecoratorID);

            if (rslt.IsSuccess)
            {
                // Both Yes and Collapsed load the real heading; only No loads the blank control.
                // The display type is then passed on to the help links unchanged.
                if (p_eShowSeasonalAddressHeading != MoveInShowFields.No)
                {
                    rslt += this.SwapView(sDecoratorID + m_SEASONALADDRESSHEADINGUserControl, PagePath + @"/MoveInAccountSeasonalAddressHeading.ascx");
                    
                    if (rslt.IsSuccess)
                    {
                        rslt += LoadSeasonalAddressHelpLinks(p_eShowSeasonalAddressHeading);
                    }
                }
                else
                {
                    rslt +=  this.SwapView(sDecoratorID + m_SEASONALADDRESSHEADINGUserControl, PagePath + @"/MoveInAccountBlank.ascx"); 
                }
            }

            return rslt;
        }

        // Creates the placeholder for the all the dynamic user controls.
        // This is called when creates the layout.
        /// <summary> 
		/// Renders theinitial UserControls to display the search terms and results  
		/// </summary>
		/// <param name="gaContactSection">The group area that holds the user controls.</param>
		/// <returns>Result object</returns>
        private Result RenderUserControls(GroupArea gaContactSection)
        {
            Result rslt = Result.Success;

            // Five containers are created, all 600 wide with the same flags and 8px value, and
            // added in a fixed order: search parameters, search area, identification heading,
            // identification, then contact information.
            UserControlContainer ucSearchParameter = CreateUserControl(m_SEARCHPARAMETERUserControl, 600, 0, true, true, "8px");

            if (ucSearchParameter != null)
            {
                // A container that comes back null is skipped without an error; rslt is never
                // changed here, so the method returns success in every case.
                gaContactSection.PositionedControls.Add(ucSearchParameter);    
            }

            UserControlContainer ucSearchArea = CreateUserControl(m_SEARCHAREAUserControl, 600, 0, true, true, "8px");

            if (ucSearchArea != null)
            {
                gaContactSection.PositionedControls.Add(ucSearchArea);    
            }

            UserControlContainer ucCustomerIdentificationHeading = CreateUserControl(m_CUSTOMERIDENTIFICATIONHEADINGUserControl, 600, 0, true, true, "8px");

            if (ucCustomerIdentificationHeading != null)
            {
                gaContactSection.PositionedControls.Add(ucCustomerIdentificationHeading);    
            }
            

            UserControlContainer ucCustomerIdentification = CreateUserControl(m_CUSTOMERIDENTIFICATIONUserControl, 600, 0, true, true, "8px");

            if (ucCustomerIdentification != null)
            {
                gaContactSection.PositionedControls.Add(ucCustomerIdentification);    
            }

            UserControlContainer ucContactInformation = CreateUserControl(m_CONTACTINFORMATIONUserControl, 600, 0, true, true, "8px");

            if (ucContactInformation != null)
            {
                gaContactSection.PositionedControls.Add(ucContactInformation);
            }

            return rslt;
        }
       
        
      
        /// <summary> 
		/// This method Executes SQL query to Search Addressess
		/// </summary>
		/// <param name="p_MatchingAddresses">DataSetPager Object</param>
		/// <returns>Result object</returns>
        private Result SearchAddresses(ref DataSetPager p_MatchingAddresses)
        {
            Result rslt = Result.Success;
           
            // Both collections start empty and are filled by the child address search applet; the
            // query is built only from what it puts into them.
            DBOperativeCollection dbColSelect = new DBOperativeCollection();
            DBOperativeCollection dbColWhere = new DBOperativeCollection();

            VisualDelegate dgAddressSearch = base.FindChild(m_ADDRESSSEARCHApplet);
            if (dgAddressSearch != null)
            {
                // GetSearchParams is called on the child with the select collection, the where
                // collection and true.
                rslt += base.CallChildApplet(dgAddressSearch, "GetSearchParams",
                                                                  new object[] { dbColSelect, dbColWhere, true });

            }
            else
            {
                // Without the child applet there are no search conditions, so an error is recorded
                // and no query is built or run.
                rslt += new Result(this, ResultCodesApplet.NULLComponent, ResultSeverity.Error,
                                    "Unable to find Welririx.Property.AddressSearchApplet in SearchAddresses()");
            }
            if (rslt.IsSuccess)
            {
                // The SQL builder gets its data provider from the current user, cast to
                // IReadOnlyComponent.
                SqlBuilder objSqlBuilder = new SqlBuilder((CurrentUser as IReadOnlyComponent).GetProvider());
                objSqlBuilder.InitializeQuery();
                // The address table is always the base of the query; lookup tables that depend on
                // the address format are added after it.
                rslt += objSqlBuilder.AddTableToQuery(m_PROPERTYProductFamily, m_ADDRESS);

                //As address format dynamic adding preferred direction,street type and street suffix as search parameters if necessary
                switch (ServerApplication.SysConfig.Culture.Name.ToLower())
                {

                    // The culture name is lower-cased before matching; Australian and New Zealand
                    // cultures add the street type table, while Canadian and every other culture
                    // add the pre-direction table.
                    case "en-au":
                        rslt += objSqlBuilder.AddTableToQuery("Property", "Address.StreetType");
                        break;

                    case "en-nz":
                        rslt += objSqlBuilder.AddTableToQuery("Property", "Address.StreetType");
                        break;

                    case "en-ca":
                        rslt += objSqlBuilder.AddTableToQuery("Property", "Address.PreDirection");                        
                        break;

                    default:
                        rslt += objSqlBuilder.AddTableToQuery("Property", "Address.PreDirection");
                        break;
                }
                // The suffix table is added for every culture.
                rslt += objSqlBuilder.AddTableToQuery("Property", "Address.Suffix");
                
                if (rslt.IsSuccess)
                {
                    // Columns and where conditions are applied only if every table was added, and
                    // the matching rows are then written into the caller's pager.
                    objSqlBuilder.SetAllSelectColumns(dbColSelect);
                    objSqlBuilder.SetAllWhereOperatives(dbColWhere);
                    rslt += objSqlBuilder.ExecuteSql(ref p_MatchingAddresses);
                }
            }
            return rslt;
        }
       /// <summary>
		/// Subroutine to return the seasonal address effective from and to date input on Screen.
		/// </summary>
		/// <param name="p_bValidateEffectiveDates">bool reference</param>
		/// <returns>Result object</returns>
		private Result GetEffectiveDate(ref bool p_bValidateEffectiveDates)
		{			
			Result rslt = Result.Success;
			// If the account contact is missing, the method returns success without changing
			// anything and leaves the flag as the caller set it.
			IAccountContact objAccountContact = CompList.GetByID(m_ACCOUNTCONTACT) as IAccountContact;
			if (objAccountContact != null)
			{		
				// A null control value leaves SeasonalEffectiveFrom untouched, while an empty
				// string resets it to the default date.
				object objEffectiveFromDate = GetControlValueContaining(m_SAEFFECTIVEFROMEditBox);
                if (objEffectiveFromDate != null)
                {    
                    if (Converter.CastToString(objEffectiveFromDate) != NullDefault.StringDefault)
				    {
                        try
                        {                                          
                            // A slash and the current year are appended before DateTime.Parse, so
                            // the box is expected to hold a date without its year, and the stored
                            // year is always the current one.
                            objAccountContact.Contact.SeasonalEffectiveFrom = DateTime.Parse(Converter.CastToString(objEffectiveFromDate) + "/" + DateTime.Today.Year);
                        }
                        catch
                        {
                            // A parse failure shows the InValidDate message naming the decorated
                            // box and clears p_bValidateEffectiveDates; the flag is never set to
                            // true here, so the caller must set it beforehand.
                            rslt += DisplayMessage("InValidDate", CmdShowMessageBox.MessageBoxType.Stop, base.GetDecoratedName(m_SAEFFECTIVEFROMEditBox));
                            p_bValidateEffectiveDates = false;
                        }
                    }
                    else
                    {
                        objAccountContact.Contact.SeasonalEffectiveFrom = NullDefault.DateTimeDefault;
                    }
                }

                // The To date is handled only if the From step left the result successful.
                if (rslt.IsSuccess)
                {
			        // get the value in the edit box
			        object objEffectiveToDate = GetControlValueContaining(m_SAEFFECTIVETOEditBox);
		 
			        // check if the value is not null
			        if (objEffectiveToDate != null)
			        {    
				        // check if the returned value is not empty
				        if (Converter.CastToString(objEffectiveToDate) != NullDefault.StringDefault)
                        {
                            try
                            {                                          
                                // Parsed the same way as the From date, with a slash and the
                                // current year appended.
                                objAccountContact.Contact.SeasonalEffectiveTo = DateTime.Parse(Converter.CastToString(objEffectiveToDate)  + "/"+ DateTime.Today.Year);
                            }
                            catch
                            {
                                // As with the From date, a parse failure shows the message for
                                // this box and clears the validation flag.
                                rslt += DisplayMessage("InValidDate", CmdShowMessageBox.MessageBoxType.Stop, base.GetDecoratedName(m_SAEFFECTIVETOEditBox));
                                p_bValidateEffectiveDates = false;
                            }                           
				        }
				        else 
				        {
					        // reset to the default date when the control holds no value
                            objAccountContact.Contact.SeasonalEffectiveTo = NullDefault.DateTimeDefault;               
				        }
			        }
                }
			}
			return	rslt;
        }
	#endregion
	
    }
}
