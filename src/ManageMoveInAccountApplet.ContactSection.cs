/*
 * Builds and drives the contact part of the move-in page, working through components fetched from
 * CompList by ID and through values kept with SaveStateValue. LoadAddressServicesOnNoOwnerMovingIn
 * loads the services for the account's address and then renders each page section in its
 * configured order, with RenderContactSection adding the existing-customer Yes/No prompt before
 * handing off to either the search parameters or the customer information section. The tenant
 * click handler clears the account contact and restyles the occupant links through the bold and
 * normal helpers, which set control attributes by decorated name. For contact search,
 * CreateSearchOption builds the result table's columns and LoadAccountContact fills rows from a
 * contact identity, so the table must be created before rows are loaded. DisplayMessage and
 * RenderNoServicesMessage show localized text, either as a message box, as a validation message or
 * inside the direct debit heading.
 */
#region Using directives

using System;
using System.ComponentModel;
using System.Collections.Generic;
using System.Data;
using Welririx;
using Welririx.UI.Web;
using Welririx.UI.Web.Controls;
using Welririx.UI.Web.Events;
using Welririx.Core;
using Welririx.Core.Business;
using Welririx.Resources;

#endregion

namespace Welririx.Billing
{
	public partial class ManageMoveInAccountApplet : ChildVisualApplet
	{
		#region EventsHandlers
		
		/// <summary>
		/// Handles picking the tenant option. It clears the account contact, sets the occupant to
		/// TENANT, saves TENANT as the DONE button action, renders the tenant moving-in view for
		/// the account's address, bolds the tenant label, returns the owner label to link style and
		/// updates the tenant and owner links. Each step after the clear runs only while the
		/// accumulated result is still a success. If either component is missing, nothing is
		/// changed and an error result is returned.
		/// </summary>
		public Result OnClickTenantLinkOccupantPrompt()
		{
			Result result = Result.Success;
			bool buCanProceedFurther = NullDefault.BoolDefault;
			
			IAccount account = this.CompList.GetByID(m_ACCOUNT) as IAccount;
			IAccountContact accountContact = this.CompList.GetByID(m_ACCOUNTCONTACT) as IAccountContact;
			
			if(account != null && accountContact != null)
			{
				// The clear runs first, so if it fails, the occupant, the saved state and the
				// labels all stay as they were.
				result += accountContact.Clear();
				
				if(result.IsSuccess)
				{
					account.Occupant = "TENANT";
					SaveStateValue(m_SVDONEButtonAction, "TENANT");
					result += RenderTenantMovingIn(account.Address.AddressKey, ref buCanProceedFurther);
				}
				
				if(result.IsSuccess)
				{
					result += SetSelectedControlBold(m_OCCUPANTPROMPTTENANTLabel);
				}
				
				if(result.IsSuccess)
				{
					result += SetSelectedControlNormal(m_OCCUPANTPROMPTOWNERLabel);
				}
				
				if(result.IsSuccess)
				{
					result += ChangeTenantOwnerLinksOccupantPrompt(true);
				}
			}
			else
			{
				result += new Result(this, ResultCodesApplet.NULLComponent, ResultSeverity.Error, "Null AccountContact or Account object in OnClickTenantLinkOccupantPrompt().");
			}
			
			return result;
		}
		
		#endregion

		#region Private Methods

		/// <summary>
		/// Renders the contact section into the group area whose name is m_MOVEINOWNERGroupArea
		/// followed by the current count. The count is not changed here. The area's positioned
		/// controls are cleared first, so calling this again rebuilds the section rather than
		/// adding duplicate controls. If the area cannot be found, an error result is returned and
		/// nothing is rendered.
		/// </summary>
		private Result RenderContactSection(IMoveInSetup p_objMoveInSetup, ref int p_iGroupAreaCount)
		{
			Result result = Result.Success;
			
			GroupArea gaMoveInOwner = this.FindControl(m_MOVEINOWNERGroupArea + p_iGroupAreaCount) as GroupArea;
			
			if(gaMoveInOwner != null)
			{ 
				gaMoveInOwner.PositionedControls.Clear();
				
				DynamicGUI dgMoveInOwner = new DynamicGUI(gaMoveInOwner);
				
				if(dgMoveInOwner != null)
				{
					// When the setup hides the prompt, no Yes/No controls are added, but the
					// decorator lookup and the sub-section rendering below still run.
					if(p_objMoveInSetup.ShowExistingCustomerPrompt)
					{
						// The template has three slots, matching the three labels added after
						// SetParent: the prompt text, Yes and No. The template width is 760.
						result += dgMoveInOwner.AddTextTemplate(m_CONTACTSECTIONTextTemplate, "{0} {1} {2}", 760, false, 0, 0);
						
						if(result.IsSuccess)
						{
							TextTemplate txtTemplate = (TextTemplate)this.FindControl(m_CONTACTSECTIONTextTemplate);
							if(txtTemplate != null)
							{
								// SetParent is called only if the template was found, so the
								// labels below are added under the template only in that case.
								dgMoveInOwner.SetParent(m_CONTACTSECTIONTextTemplate);
							}
						}
						
						// Unlike the labels that follow, this label is added without checking the
						// earlier result.
						result += dgMoveInOwner.AddLabel(m_EXISTINGCUSTOMERPROMPTLabel, p_objMoveInSetup.ExistingCustomerPrompt, NullDefault.StringDefault, true, DynamicGUI.ControlAlignment.Left, false, 0, "Existing Customer Prompt");
						
						// ExistingCustomerDefault decides which answer starts selected. When it is
						// true, Yes gets the BoldBlackText class and has its info viewer turned
						// off; otherwise No gets that treatment and Yes stays a plain link.
						if(p_objMoveInSetup.ExistingCustomerDefault)
						{
							if(result.IsSuccess)
							{ 
								result += dgMoveInOwner.AddLabel(m_YESLabel, "Yes", "OnClickYesContactLink", true, DynamicGUI.ControlAlignment.Left, false, 0);
							}
							
							if(result.IsSuccess)
							{
								Label lblYes = (Label)this.FindControl(m_YESLabel);
								
								if(lblYes != null)
								{
									lblYes.InfoViewerEnabled = false;
									lblYes.CssClass = "BoldBlackText";
								}
							}
							
							if(result.IsSuccess)
							{
								result += dgMoveInOwner.AddLabel(m_NOLabel, "No", "OnClickNoContactLink", true, DynamicGUI.ControlAlignment.Left, false, 0);
							}
						}
						else
						{
							if(result.IsSuccess)
							{
								result += dgMoveInOwner.AddLabel(m_YESLabel, "Yes", "OnClickYesContactLink", true, DynamicGUI.ControlAlignment.Left, false, 0);
							}
							
							if(result.IsSuccess)
							{
								result += dgMoveInOwner.AddLabel(m_NOLabel, "No", "OnClickNoContactLink", true, DynamicGUI.ControlAlignment.Left, false, 0);
							}
							
							if(result.IsSuccess)
							{
								Label lblNo = (Label)this.FindControl(m_NOLabel);
								
								if(lblNo != null)
								{
									lblNo.InfoViewerEnabled = false;
									lblNo.CssClass = "BoldBlackText";
								}
							}
						}
					}
					
					// This block runs whether or not the prompt was shown, as long as everything
					// so far has succeeded.
					if(result.IsSuccess)
					{
						string sUCCDecoratorID = NullDefault.StringDefault;
						// The decorator prefix of this group area is saved in state even when the
						// lookup leaves it at the default value. The same prefix is then passed to
						// the blank-page swap and to whichever sub-section is rendered.
						result += GetDecoratorID(m_MOVEINOWNERGroupArea + p_iGroupAreaCount, out sUCCDecoratorID);
						SaveStateValue(m_SVUCCDecoratorID, sUCCDecoratorID);
						
						if(result.IsSuccess)
						{
							result += RenderUserControls(gaMoveInOwner);
						}
						
						if(result.IsSuccess)
						{
							result += SwapBlankPage(sUCCDecoratorID);
						}
						
						// This choice follows the same ExistingCustomerDefault flag as the
						// preselected answer: Yes leads to the search parameter section and No to
						// an empty customer information section. Neither branch checks the earlier
						// result first.
						if(p_objMoveInSetup.ExistingCustomerDefault)
						{
							result += RenderSearchParameterSection(sUCCDecoratorID, p_objMoveInSetup);
						}
						else
						{
							result += RenderCustomerInformationSection(sUCCDecoratorID, false);
						}
					}
				}
				else
				{
					result += new Result(this, ResultCodesApplet.FAILEDOperation, ResultSeverity.Error, "dgMoveInOwner not found in RenderContactSection().");
				}
			}
			else
			{
				result += new Result(this, ResultCodesApplet.FAILEDOperation, ResultSeverity.Error, "gaMoveInOwner not found in RenderContactSection().");
			}
			
			return result;
		}
		
		/// <summary>
		/// Switches the info viewer between the Yes link and the two other links. For example, true
		/// enables it on Yes and disables it on No and Add New Contact, while false does the
		/// reverse. All three attributes are set regardless of earlier failures.
		/// </summary>
		private Result ChangeYesNoLinkTitle(bool p_bEnableYesInfoviewer)
		{
			Result result = Result.Success;
			
			result += SetControlAttribute(GetDecoratedName(m_YESLabel), "InfoViewerEnable", p_bEnableYesInfoviewer);
			result += SetControlAttribute(GetDecoratedName(m_NOLabel), "InfoViewerEnable", !p_bEnableYesInfoviewer);
			result += SetControlAttribute(GetDecoratedName(m_ADDNEWCONTACTLabel), "InfoViewerEnable", !p_bEnableYesInfoviewer);
			
			return result;
		}
		
		/// <summary>
		/// Marks a link as the selected choice by giving it the BoldBlackText label class. It is
		/// paired with SetSelectedControlNormal on the other option, as the tenant handler does
		/// with the owner label.
		/// </summary>
		private Result SetSelectedControlBold(string p_sControlName)
		{
			Result result = Result.Success;
			
			result += SetControlAttribute(GetDecoratedName(p_sControlName), "LabelClass", "BoldBlackText");
			
			return result;
		}
		
		/// <summary>
		/// Returns a link to the HtmlLink class, which undoes SetSelectedControlBold.
		/// </summary>
		private Result SetSelectedControlNormal(string p_sControlName)
		{
			Result result = Result.Success;
			
			result += SetControlAttribute(GetDecoratedName(p_sControlName), "LabelClass", "HtmlLink");
			
			return result;
		}
		
		/// <summary>
		/// Resets every seasonal address, phone and effective-date field of the current contact to
		/// the default values, then reapplies the effective date through SetEffectiveDate. It
		/// returns an error if the account contact component is missing.
		/// </summary>
		private Result ClearSeasonalAddressSection()
		{
			Result result = Result.Success;
			
			IAccountContact accountContact = this.CompList.GetByID(m_ACCOUNTCONTACT) as IAccountContact;
			
			if(accountContact != null)
			{	  
				accountContact.Contact.SeasonalAddressLine1 = NullDefault.StringDefault;
				accountContact.Contact.SeasonalAddressLine2 = NullDefault.StringDefault;
				accountContact.Contact.SeasonalCity = NullDefault.StringDefault;
				accountContact.Contact.SeasonalState = NullDefault.StringDefault;
				accountContact.Contact.SeasonalPostalCode = NullDefault.StringDefault;
				accountContact.Contact.SeasonalCountry = NullDefault.StringDefault;
				accountContact.Contact.SeasonalDayPhone = NullDefault.StringDefault;
				accountContact.Contact.SeasonalEveningPhone = NullDefault.StringDefault;
				accountContact.Contact.SeasonalFaxNumber = NullDefault.StringDefault;
				accountContact.Contact.SeasonalEffectiveFrom = NullDefault.DateTimeDefault;
				accountContact.Contact.SeasonalEffectiveTo = NullDefault.DateTimeDefault;
				
				if(result.IsSuccess)
				{
					result += SetEffectiveDate();
				}
			}
			else
			{
				result += new Result(this, ResultCodesApplet.NULLComponent, ResultSeverity.Error, "Null AccountContact object in ClearSeasonalAddressSection().");
			}
			
			return result;
		}
		
		/// <summary>
		/// Builds an empty table with the column layout that LoadAccountContact fills. The Int32
		/// columns hold keys, and every other column, including gcContactKey, is a string. The out
		/// table is assigned before the try block, so the caller gets a table even when building it
		/// fails, although in that case it may be only partly built.
		/// </summary>
		private Result CreateSearchOption(out DataTable p_dtSearchResult)
		{
			Result result = Result.Success;
			p_dtSearchResult = new DataTable("SearchResult");
			
			try
			{
				DataColumn[] primaryKey = new DataColumn[1];
  
				// The primary key auto-increments from 1000 in steps of 1, so the first added row
				// gets 1000 and the second gets 1001. Callers therefore never set it.
				DataColumn colPK = new DataColumn("gcPrimaryKey", System.Type.GetType("System.Int32"));
				colPK.AutoIncrement = true; 
				colPK.AutoIncrementSeed = 1000; 
				colPK.AutoIncrementStep = 1;
				colPK.Unique = true;
				
				primaryKey[0] = colPK;
				
				p_dtSearchResult.Columns.Add(colPK);
				p_dtSearchResult.Columns.Add(new DataColumn("gcContactIdentityKey", System.Type.GetType("System.Int32")));
				p_dtSearchResult.Columns.Add(new DataColumn("gcAccountContactKey", System.Type.GetType("System.Int32")));
				p_dtSearchResult.Columns.Add(new DataColumn("gcAccountKey", System.Type.GetType("System.Int32")));
				p_dtSearchResult.Columns.Add(new DataColumn("gcSelect", System.Type.GetType("System.String")));
				p_dtSearchResult.Columns.Add(new DataColumn("gcName", System.Type.GetType("System.String")));
				p_dtSearchResult.Columns.Add(new DataColumn("gcSSN", System.Type.GetType("System.String")));
				p_dtSearchResult.Columns.Add(new DataColumn("gcServiceAddress", System.Type.GetType("System.String")));
				p_dtSearchResult.Columns.Add(new DataColumn("gcAccount", System.Type.GetType("System.String")));
				p_dtSearchResult.Columns.Add(new DataColumn("gcStatus", System.Type.GetType("System.String")));
				p_dtSearchResult.Columns.Add(new DataColumn("gcOpenDate", System.Type.GetType("System.String")));
				p_dtSearchResult.Columns.Add(new DataColumn("gcMailingAddress", System.Type.GetType("System.String")));
				p_dtSearchResult.Columns.Add(new DataColumn("gcDayPhone", System.Type.GetType("System.String")));
				p_dtSearchResult.Columns.Add(new DataColumn("gcEveningPhone", System.Type.GetType("System.String")));
				p_dtSearchResult.Columns.Add(new DataColumn("gcMobilePhone", System.Type.GetType("System.String")));
				p_dtSearchResult.Columns.Add(new DataColumn("gcEmail", System.Type.GetType("System.String")));
				p_dtSearchResult.Columns.Add(new DataColumn("gcLicense", System.Type.GetType("System.String")));
				p_dtSearchResult.Columns.Add(new DataColumn("gcContactKey", System.Type.GetType("System.String")));
				// The primary key is set only after its column has been added to the table.
				p_dtSearchResult.PrimaryKey = primaryKey;
			} 
			catch
			{
				result += new Result(this, ResultCodesApplet.FAILEDOperation, ResultSeverity.Error, "Unable to create Move In Help DataTable in CreateSearchOption().");
			}
			
			return result;
		}
		
		/// <summary>
		/// Loads the localized message with the given ID and shows it. A YesNo message opens a box
		/// whose answer always goes to OnConfirmInCorrectAddress. Any other type either sets a
		/// validation message on the given control when a control ID is passed, or opens a plain
		/// message box. A failed or empty load gives an UNABLEToReadResourceFile error instead.
		/// </summary>
		private Result DisplayMessage(string p_sMsgID, CmdShowMessageBox.MessageBoxType p_msgType, string p_strControlID)
		{
			Result result = Result.Success;
			string sMsgStr = NullDefault.StringDefault;

			if(ServerApplication.Strings != null)
			{
				result += ServerApplication.Strings.LoadLocalString(ref sMsgStr, this, p_sMsgID, new string[0]);
			}
			
			if(result.IsSuccess && sMsgStr != null && sMsgStr.Length > 0)
			{
				if(p_msgType == CmdShowMessageBox.MessageBoxType.YesNo)
				{
					// Yes and No are combined as flags into a single array element rather than
					// passed as two buttons.
					result += this.OpenMessageBox(sMsgStr, p_msgType, m_MOVEINACCOUNTPageTitle, NullDefault.StringDefault, new EventDelegate(OnConfirmInCorrectAddress), new CmdShowMessageBox.MessageBoxButton[] {CmdShowMessageBox.MessageBoxButton.Yes | CmdShowMessageBox.MessageBoxButton.No});
				}
				else
				{
					if(p_strControlID != null)
					{
						result += this.Page.AddCommand(new CmdSetValidationMsg(p_strControlID, sMsgStr));
					}
					else
					{
						result += this.OpenMessageBox(sMsgStr, p_msgType, m_MOVEINACCOUNTPageTitle, NullDefault.StringDefault, null, null);
					}
				}
			}
			else
			{
				result += new Result(this, ResultCodesApplet.UNABLEToReadResourceFile, ResultSeverity.Error, "Unable to read resource file in DisplayMessage().");
			}
			
			return result;
		}
		
		/// <summary>
		/// Returns the prefix that decoration puts in front of a control name, which is the text
		/// before the first place the plain name appears. For example, if the decorated name were
		/// "uc1_gaArea2" for "gaArea2", the index would be 4 and the result "uc1_". If the name is
		/// not found, or is found at the start, the output stays at the default value. The result
		/// is always a success.
		/// </summary>
		private Result GetDecoratorID(string p_ControlName, out string p_sDecoratorID)
		{
			Result result = Result.Success;
			p_sDecoratorID = NullDefault.StringDefault;
			string sControlName = NullDefault.StringDefault;
			
			sControlName = this.GetDecoratedName(p_ControlName);
			
			if(sControlName != null && sControlName != NullDefault.StringDefault)
			{
				int iCut = sControlName.IndexOf(p_ControlName);
				
				if(iCut > 0)
				{
					p_sDecoratorID = sControlName.Substring(0, iCut);
				}
			}
			
			return result;
		}
		
		/// <summary>
		/// Raises p_Length to the longest title among the enabled search parameters, without ever
		/// lowering it. For example, starting from 0 with "First Name" (10) and "Email Address"
		/// (13) enabled, the result is 13. Titles of disabled parameters are ignored even when they
		/// are longer, and the titles of enabled ones must not be null.
		/// </summary>
		private Result GetLabelOffSetLength(IMoveInSetup p_objMoveInSetup, ref int p_Length)
		{
			Result result = Result.Success;
			
			if(p_objMoveInSetup.UseFirstNameAsSearchParameter && p_objMoveInSetup.FirstNameTitleForSearchParameter.Length > p_Length)
			{
				p_Length = p_objMoveInSetup.FirstNameTitleForSearchParameter.Length; 
			}
			
			if(p_objMoveInSetup.UseLastNameAsSearchParameter && p_objMoveInSetup.LastNameTitleForSearchParameter.Length > p_Length)
			{
				p_Length = p_objMoveInSetup.LastNameTitleForSearchParameter.Length;
			}
			
			if(p_objMoveInSetup.UseIDAsSearchParameter && p_objMoveInSetup.IDTitleForSearchParameter.Length > p_Length)
			{
				p_Length = p_objMoveInSetup.IDTitleForSearchParameter.Length;
			}
			
			if(p_objMoveInSetup.UsePhoneAsSearchParameter && p_objMoveInSetup.PhoneTitleForSearchParameter.Length > p_Length)
			{
				p_Length = p_objMoveInSetup.PhoneTitleForSearchParameter.Length;
			}
			
			if(p_objMoveInSetup.UseEmailAsSearchParameter && p_objMoveInSetup.EmailTitleForSearchParameter.Length > p_Length)
			{
				p_Length = p_objMoveInSetup.EmailTitleForSearchParameter.Length;
			}
			
			if(p_objMoveInSetup.UseLicenseAsSearchParameter && p_objMoveInSetup.LicenseTitleForSearchParameter.Length > p_Length)
			{
				p_Length = p_objMoveInSetup.LicenseTitleForSearchParameter.Length;
			}
			
			return result;
		}
		
		/// <summary>
		/// Swaps in the group-area view and loads the services for the account's address. It then
		/// works out which service sections apply, loading business-type services only when neither
		/// the provided nor the optional services section will be shown. Finally it renders the
		/// sections in their configured order and adds the direct debit heading. The count is a
		/// local copy, so the caller's value is not changed.
		/// </summary>
		private Result LoadAddressServicesOnNoOwnerMovingIn(IMoveInSetup p_objMoveInSetup, int p_iGroupAreaCount)
		{
			Result result = Result.Success;
			
			result += this.SwapView("uccContainsGroupArea", this.PagePath + "/MoveInAccountGroupArea.ascx");
			
			if(result.IsSuccess)
			{
				IAddressServiceCollection addressServiceCollection = this.CompList.GetByID(m_ADDRESSSERVICES) as IAddressServiceCollection;
			
				if(addressServiceCollection != null)
				{
					IAccount account = this.CompList.GetByID(m_ACCOUNT) as IAccount;
					
					if(account != null)
					{
						addressServiceCollection.Address = account.Address.AddressKey;
						result += addressServiceCollection.LoadAddressServices();
						
						if(result.IsSuccess)
						{
							bool buRenderProvidesServiceSection = NullDefault.BoolDefault;
							bool buRenderOptionalServicesSection = NullDefault.BoolDefault;					
							bool buRenderBusinessTypeServicesSection = NullDefault.BoolDefault;
							
							result += this.ServiceCheck(addressServiceCollection, ref buRenderProvidesServiceSection, ref buRenderOptionalServicesSection);
							
							IAccountServiceCollection accountServiceCollection = this.CompList.GetByID(m_ACCOUNTSERVICES) as IAccountServiceCollection;
							
							// Business-type services are loaded only when no provided or optional
							// services section will render.
							if(accountServiceCollection != null && (!buRenderOptionalServicesSection && !buRenderProvidesServiceSection))
							{
								result += GetBusinessTypeServices(accountServiceCollection);
							}
							
							if(result.IsSuccess)
							{
								// Positions 1 through 6 are checked in turn, and the counter is
								// increased before each render. For example, starting at 0 with
								// the move-in date at order 1 and contact at order 2, the date
								// goes into area 1 and contact into area 2. A section whose order
								// falls outside 1 to 6 is never rendered. If two sections share an
								// order, only the first matching branch runs. Results from earlier
								// positions do not stop later ones.
								for(int iCount = 1; iCount <= 6; iCount++)
								{
									if(iCount == p_objMoveInSetup.OrderForMoveInDateSection)
									{
										p_iGroupAreaCount++;
										result += this.RenderMoveInDateSection(p_objMoveInSetup, ref p_iGroupAreaCount);
									}
									else if(iCount == p_objMoveInSetup.OrderForContactSection)
									{
										p_iGroupAreaCount++;
										result += this.RenderContactSection(p_objMoveInSetup, ref p_iGroupAreaCount);
									}
									else if(iCount == p_objMoveInSetup.OrderForProvidedServicesSection && buRenderProvidesServiceSection != false)
									{
										p_iGroupAreaCount++;
										result += this.RenderProvidedServicesSection(addressServiceCollection, p_iGroupAreaCount);
									}
									else if(iCount == p_objMoveInSetup.OrderForOptionalServicesSection)
									{
										if(buRenderOptionalServicesSection)
										{
											p_iGroupAreaCount++;
											result += this.RenderOptionalServicesSection(addressServiceCollection, p_iGroupAreaCount);
										}
										
										if(result.IsSuccess)
										{
											// The business-type section is attempted at the
											// optional-services position even when the optional
											// section itself was skipped.
											result += RenderBusinessTypeServicesSection(ref p_iGroupAreaCount, ref buRenderBusinessTypeServicesSection);
										}
									}
								}
								
								result += RenderDirectDebitHeading();
							}
						}
					}
					else
					{
						result += new Result(this, ResultCodesApplet.NULLComponent, ResultSeverity.Error, "Account component is null in LoadAddressServicesOnNoOwnerMovingIn().");
					}
				}
				else
				{
					result += new Result(this, ResultCodesApplet.NULLComponent, ResultSeverity.Error, "Address Service Collection component is null in LoadAddressServicesOnNoOwnerMovingIn().");
				}
			}
			
			return result;
		}
		
		/// <summary>
		/// Replaces the page's service sections with a localized "NoServiceAtAddress" prompt in the
		/// direct debit heading. The group-area view is swapped in only when the occupant prompt
		/// label has no value. The owner area and the heading are cleared before the heading is
		/// rebuilt, so repeated calls do not stack prompts.
		/// </summary>
		private Result RenderNoServicesMessage()
		{
			Result result = Result.Success;
			
			if(this.GetControlValueContaining(m_OCCUPANTPROMPTLabel) == null && result.IsSuccess)
			{
				result += this.SwapView("uccContainsGroupArea", this.PagePath + "/MoveInAccountGroupArea.ascx");
			}
			
			if(result.IsSuccess)
			{
				GroupArea gaMoveInOwner = this.FindControl("gaMoveInOwner2") as GroupArea;
			
				if(gaMoveInOwner != null)
				{
					gaMoveInOwner.Controls.Clear();
				}
				
				if(result.IsSuccess)
				{
					result += this.SwapView("UCCDirectDebit", this.PagePath + "/MoveInAccountDirectDebitPage.ascx");
				}
			
				if(result.IsSuccess)
				{
					GroupArea gaDirectDebitHeading = (GroupArea)this.FindControl("gaDirectDebitHeading");
			
					if(gaDirectDebitHeading != null)
					{
						gaDirectDebitHeading.Controls.Clear();

						DynamicGUI dgDirectDebitHeading = new DynamicGUI(gaDirectDebitHeading);
				
						if(dgDirectDebitHeading != null)
						{	
							dgDirectDebitHeading.SetToDefaultParent();
							// The heading template has a single "{0}" slot, which holds the prompt
							// label added after SetParent.
							result += dgDirectDebitHeading.AddTextTemplate(m_DIRECTDEBITHEADINGTextTemplate, NullDefault.StringDefault, 760);

							if(result.IsSuccess)
							{
								result += dgDirectDebitHeading.SetTextTemplateText(m_DIRECTDEBITHEADINGTextTemplate, "{0}");
							}
							
							if(result.IsSuccess)
							{
								dgDirectDebitHeading.SetParent(m_DIRECTDEBITHEADINGTextTemplate);	
								
								string noServicePrompt = NullDefault.StringDefault;
								result += ServerApplication.Strings.LoadLocalString(ref noServicePrompt, this, "NoServiceAtAddress", new string[0]);
								
								// The prompt label is added only when the loaded text differs from
								// the default value.
								if(result.IsSuccess && noServicePrompt != NullDefault.StringDefault)
								{
									result += dgDirectDebitHeading.AddLabel("lblDirectDebitPrompt", noServicePrompt, NullDefault.StringDefault, true, DynamicGUI.ControlAlignment.Left);
								}
							}
						}
					}
				}
			}
			
			return result;
		}

		/// <summary>
		/// Appends search rows for one contact identity to a table built by CreateSearchOption.
		/// First it adds a row for each effective account contact, carrying the account details.
		/// Then it adds a row for each effective contact of the identity whose key was not already
		/// listed. For example, with contacts 5 and 7, where only 5 belongs to an account contact,
		/// the table gets an account row for 5 and a standalone row for 7.
		/// </summary>
		private Result LoadAccountContact(ref DataTable searchOption, IContactIdentity contactIdentity)
		{
			Result result = Result.Success;
			
			IAccountContactCollection accountContacts = this.NewComponent(m_ACCOUNTCONTACTSMoniker, this.CurrentUser) as IAccountContactCollection;
			List<int> existingContactKeys = new List<int>();
			
			if(accountContacts != null)
			{
				result += accountContacts.GetAccountContacts(contactIdentity.IdentityKey);
				
				if(result.IsSuccess)
				{
					string name = contactIdentity.GetPrettyName();
					
					foreach(IAccountContact accountContact in accountContacts)
					{
						if(accountContact.Contact.IsEffective)
						{
							// Once any row fails, the result stays failed, so this and every later
							// row is still built but never added to the table.
							DataRow drContact = searchOption.NewRow();
							
							try
							{
								drContact["gcContactIdentityKey"] = contactIdentity.IdentityKey;
								drContact["gcAccountContactKey"] = accountContact.AccountContactKey;
								drContact["gcAccountKey"] = accountContact.Account.AccountKey;
								drContact["gcSelect"] = "Select";
								drContact["gcName"] = name;
								drContact["gcSSN"] = contactIdentity.IDLast4;
								drContact["gcDayPhone"] = accountContact.Contact.DayPhone;
								drContact["gcEveningPhone"] = accountContact.Contact.EveningPhone;
								drContact["gcMobilePhone"] = accountContact.Contact.MobileNumber;
								drContact["gcEmail"] = accountContact.Contact.EMailAddress;
								drContact["gcLicense"] = contactIdentity.DriverLicenseNumber;
								drContact["gcMailingAddress"] = accountContact.Contact.GetAddressString();
								
								string serviceAddress = NullDefault.StringDefault;
								
								// If formatting the address fails, gcServiceAddress is left unset
								// and the row is dropped by the check below.
								result += accountContact.Account.Address.AsString(ref serviceAddress);
								
								if(result.IsSuccess)
								{
									drContact["gcServiceAddress"] = serviceAddress;
								}
								
								
								drContact["gcAccount"] = accountContact.Account.Number;
								drContact["gcStatus"] = accountContact.Account.Status;
								
								// Accounts with no open date leave gcOpenDate empty in the row.
								if(accountContact.Account.OpenDate != NullDefault.DateTimeDefault)
								{
									drContact["gcOpenDate"] = accountContact.Account.OpenDate.ToShortDateString();
								}
								
								drContact["gcContactKey"] = accountContact.Contact.ContactKey;
								
								// The key is recorded only when the row was filled without an
								// exception. The second loop uses this list to avoid listing the
								// same contact twice.
								existingContactKeys.Add(accountContact.Contact.ContactKey);
							}
							catch(Exception ex)
							{
								result += new Result(this, ResultCodesApplet.FAILEDOperation, ResultSeverity.Error, ex.Message);
							}
							
							if(result.IsSuccess)
							{
								searchOption.Rows.Add(drContact);
							}
						}
					}
					
					foreach(IContact contact in contactIdentity.Contacts)
					{
						// Contacts are cast to IComponent to read IsEffective.
						if(((Welririx.Core.Business.IComponent)contact).IsEffective && !existingContactKeys.Contains(contact.ContactKey))
						{
							DataRow drContact = searchOption.NewRow();
							
							try
							{
								drContact["gcContactIdentityKey"] = contactIdentity.IdentityKey;
								// These rows get zero keys and default account fields because the
								// contact had no account contact among those loaded above.
								drContact["gcAccountContactKey"] = 0;
								drContact["gcAccountKey"] = 0;
								drContact["gcSelect"] = "Select";
								drContact["gcName"] = name;
								drContact["gcSSN"] = contactIdentity.IDLast4;
								drContact["gcServiceAddress"] = NullDefault.StringDefault;
								drContact["gcAccount"] = NullDefault.StringDefault;
								drContact["gcStatus"] = NullDefault.StringDefault;
								drContact["gcOpenDate"] = NullDefault.StringDefault;
								drContact["gcDayPhone"] = contact.DayPhone;
								drContact["gcEveningPhone"] = contact.EveningPhone;
								drContact["gcMobilePhone"] = contact.MobileNumber;
								drContact["gcEmail"] = contact.EMailAddress;
								drContact["gcLicense"] = contactIdentity.DriverLicenseNumber;
								drContact["gcMailingAddress"] = contact.GetAddressString();
								drContact["gcContactKey"] = contact.ContactKey;
							}
							catch(Exception ex)
							{
								result += new Result(this, ResultCodesApplet.FAILEDOperation, ResultSeverity.Error, ex.Message);
							}
							
							if(result.IsSuccess)
							{
								searchOption.Rows.Add(drContact);
							}
						}
					}
				}
			}
			else
			{
				result += new Result(this, ResultCodesApplet.NULLComponent, ResultSeverity.Error, "Null AccountContactCollection object in LoadAccountContact().");
			}
			
			return result;
		}
		#endregion
	}
}
