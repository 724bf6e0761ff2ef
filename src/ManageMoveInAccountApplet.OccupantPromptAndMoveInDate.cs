/*
 * Builds parts of a move-in account screen: an occupant prompt with Owner and Tenant links, a
 * message that blocks a second owner, a move-in date field, and a provided-services section.
 * RenderOccupantPrompt preselects Owner or Tenant from the latest account at the address and draws
 * the links through RenderTenantOwnerLinks. RenderOwnerMovingIn checks the accounts already at the
 * address and may call RenderSecondOwnerMessage. When no account is loaded, it defers to
 * ValidateCDRBuildingPermitCOO. The methods add controls through a DynamicGUI and accumulate one
 * Result, and most steps run only while that Result is still a success. They share the move-in
 * setup component held in CompList and group areas whose IDs are m_MOVEINOWNERGroupArea followed
 * by a number.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Web;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using Welririx.Core;
using Welririx.Core.Business;
using Welririx.CDR.Building;
using Welririx.UI.Web;
using Welririx.UI.Web.Controls;
using System.Linq;
using Welririx.CRM;


namespace Welririx.Billing
{
	/// <summary>
	/// Summary description for Server Side ManageMoveInAccountApplet.
	/// </summary>
	public partial class ManageMoveInAccountApplet : ChildVisualApplet
	{
		/// <summary>
		/// The out value starts at the default string and becomes TENANT or OWNER only after the
		/// links render. If the move-in setup component or the account component is missing,
		/// nothing is selected and the result can still be Success.
		/// </summary>
		Result RenderOccupantPrompt(DynamicGUI p_dgOccupantDetail, int p_iAddressKey, int p_iOccupantCount, out string p_OccupantTypeSelected)
		{
			Result l_result = Result.Success;
			p_OccupantTypeSelected = NullDefault.StringDefault;

			// New controls go to the default container, so the prompt template is never nested
			// inside a parent left by earlier rendering.
			p_dgOccupantDetail.SetToDefaultParent();

			 IMoveInSetup o_MoveInSetup = CompList.GetByID(m_MOVEINSETUP) as IMoveInSetup;

			 if (o_MoveInSetup!=null)
			 {		
				l_result += p_dgOccupantDetail.AddTextTemplate(m_OCCUPANTPROMPTTextTemplate, "{0} {1} {2}", 700, false, 0, p_iOccupantCount);
                if (l_result.IsSuccess)
                {
                    TextTemplate htmlTextTemplate = (TextTemplate)FindControl(m_OCCUPANTPROMPTTextTemplate);
                    if (htmlTextTemplate != null)
                    {
                        // When the template control is not found, the label and links fall back to
                        // the default parent.
                        p_dgOccupantDetail.SetParent(m_OCCUPANTPROMPTTextTemplate);
                    }
                    l_result += p_dgOccupantDetail.AddLabel(m_OCCUPANTPROMPTLabel, o_MoveInSetup.OccupantPrompt, NullDefault.StringDefault, true,
                                                     DynamicGUI.ControlAlignment.Center, false, 0, "Occupant Prompt", true);
                    if (l_result.IsSuccess)
                    {
                        // The latest account at the address picks the preselected link. TENANT
                        // selects Tenant, and any other occupant value, such as BUILDER, selects
                        // Owner.
                        IAccount o_Account = NewComponent(m_ACCOUNTMoniker, CurrentUser) as IAccount;
                        if (o_Account != null)
                        {
                            l_result += o_Account.LoadLatestAccountOnAddress(p_iAddressKey, NullDefault.StringDefault);
                            if (l_result.IsSuccess)
                            {
                                if (o_Account.Occupant=="TENANT")
                                {
                                    l_result += RenderTenantOwnerLinks(p_dgOccupantDetail, "TENANT");

                                    if (l_result.IsSuccess)
                                    {
                                        p_OccupantTypeSelected="TENANT";
                                    }

                                }
                                else
                                {
                                    l_result += RenderTenantOwnerLinks(p_dgOccupantDetail, "OWNER");
                                    if (l_result.IsSuccess)
                                    {
                                        p_OccupantTypeSelected="OWNER";
                                    }

                                }
                            }
                            else
                            {
                                // A failed load, such as an address with no account yet, falls
                                // back to Owner, and the result is that of the fallback.
                                l_result = RenderTenantOwnerLinks(p_dgOccupantDetail, "OWNER");
                                if (l_result.IsSuccess)
                                {
                                    p_OccupantTypeSelected="OWNER";
                                }
                            }

                        }
                    }
                }

				if (l_result.IsSuccess)
				{
					l_result+= LoadHelpLinksForOccupant(p_dgOccupantDetail, MoveInHelpLines.OccupantPrompt,3, m_OCCUPANTPROMPTTextTemplate);
				}

				
	             
				if (l_result.IsSuccess)
				{
					// The business-type field is shown only for accounts whose class is flagged as a
					// business.
					bool b_isClassBusiness = NullDefault.BoolDefault; 
					
					// The business-type field is added only if this lookup succeeds and reports a
					// business class.
					l_result += GetAccountClassBusinessInformation(out b_isClassBusiness);
					if (l_result.IsSuccess)
					{
						if (b_isClassBusiness)
						{

							// The edit box goes back to the default parent, outside the prompt
							// template. p_iOccupantCount is passed by value, so the increment only
							// changes the position passed below and never the caller's count.
							p_dgOccupantDetail.SetToDefaultParent();
							p_iOccupantCount++;

							const string l_BusinessTypePrompt = "What is your Business Type?";
							// Both widths grow with the prompt length. The 27-character prompt
							// gives 27*5+125 = 260 and 27*6+15 = 177.
							l_result += p_dgOccupantDetail.AddEditBox(m_BUSINESSTYPEEditBox, NullDefault.StringDefault, false, 10, m_ACCOUNTMoniker, "Account.BusinessType.Code", EditBox.TextFormats.Normal,
								true, false, l_BusinessTypePrompt.Length * 5 + 125, NullDefault.StringDefault, NullDefault.StringDefault, NullDefault.StringDefault, "OnClickBusinessTypePopup", 
								l_BusinessTypePrompt,  l_BusinessTypePrompt, l_BusinessTypePrompt.Length * 6 + 15, false,NullDefault.ShortDefault,0,p_iOccupantCount );
						

							if (l_result.IsSuccess)
							{
								EditBox l_objBusinessType = FindControl(m_BUSINESSTYPEEditBox) as EditBox;
								if (l_objBusinessType != null)
								{
									// The field is mandatory, and its popup stays available even
									// when the box is disabled.
									l_objBusinessType.Required = true;
									l_objBusinessType.ShowPopupWhenDisabled = true;
								}

							}
						}				
					}
				}
			}

			return l_result;
		}

		/// <summary>
		/// Adds the Owner link and then the Tenant link, in that order for either choice. The
		/// selected one loses its info viewer and is shown in bold, while the other remains a
		/// clickable link. Any value other than TENANT or OWNER adds nothing and returns Success.
		/// </summary>
		Result RenderTenantOwnerLinks(DynamicGUI p_dgOccupantDetail, string p_OccupantTypeSelected)
		{
			Result l_result = Result.Success;
			Label tenant_Label = null;
			Label owner_Label = null;
			if  (p_OccupantTypeSelected=="TENANT") 
			{
				if (l_result.IsSuccess)
				{
					l_result += p_dgOccupantDetail.AddLabel(m_OCCUPANTPROMPTOWNERLabel, "Owner", "OnClickOwnerLinkOccupantPrompt", true, 
					                                          DynamicGUI.ControlAlignment.Center, false, 0, NullDefault.StringDefault, true);
				}
				if (l_result.IsSuccess)
				{
					owner_Label = (Label)FindControl(m_OCCUPANTPROMPTOWNERLabel);
					if (owner_Label!=null)
					{
						owner_Label.InfoViewerEnabled=true;
					}
				}
				if (l_result.IsSuccess)
				{
					l_result += p_dgOccupantDetail.AddLabel(m_OCCUPANTPROMPTTENANTLabel, "Tenant", "OnClickTenantLinkOccupantPrompt", true, DynamicGUI.ControlAlignment.Center, false, 0, NullDefault.StringDefault, true);
					if (l_result.IsSuccess)
					{
						tenant_Label = (Label) FindControl(m_OCCUPANTPROMPTTENANTLabel);
						if (tenant_Label!=null)
						{
							tenant_Label.InfoViewerEnabled=false;
							tenant_Label.CssClass =  "BoldBlackText";
						}
					}
				}
			}	
			else if  (p_OccupantTypeSelected=="OWNER") 
			{
				if (l_result.IsSuccess)
				{
					l_result += p_dgOccupantDetail.AddLabel(m_OCCUPANTPROMPTOWNERLabel, "Owner", "OnClickOwnerLinkOccupantPrompt", true, 
						DynamicGUI.ControlAlignment.Center, false, 0, NullDefault.StringDefault, true);
				}
				if (l_result.IsSuccess)
				{
					owner_Label = (Label)FindControl(m_OCCUPANTPROMPTOWNERLabel);
					if (owner_Label!=null)
					{
						owner_Label.InfoViewerEnabled=false;
						owner_Label.CssClass =  "BoldBlackText";
					}
				}
				if (l_result.IsSuccess)
				{
					l_result += p_dgOccupantDetail.AddLabel(m_OCCUPANTPROMPTTENANTLabel, "Tenant", "OnClickTenantLinkOccupantPrompt", true, DynamicGUI.ControlAlignment.Center, false, 0, NullDefault.StringDefault, true);
				}
				if (l_result.IsSuccess)
				{
					tenant_Label = (Label) FindControl(m_OCCUPANTPROMPTTENANTLabel);
					if (tenant_Label!=null)
					{
						tenant_Label.InfoViewerEnabled=true;
					}
				}
			}
			return l_result;
		}

		/// <summary>
		/// Loads the accounts at the address in every status. An active OWNER account blocks the
		/// move-in unless the address allows more than one owner or tenant. For example, maxima of
		/// 1 and 1 block, while 2 owners and 1 tenant let it proceed. The ref flag keeps its
		/// incoming value when no account matches a branch, and later accounts can overwrite what
		/// earlier ones set.
		/// </summary>
		Result RenderOwnerMovingIn(int p_iAddressKey, ref bool p_bCanProceedFurther)
		{
			Result l_result = Result.Success;

			IAccountCollection o_Accounts = NewComponent(m_ACCOUNTSMoniker, CurrentUser) as IAccountCollection;

			if (o_Accounts != null)
			{
				l_result += o_Accounts.LoadAccountOnAddress(p_iAddressKey, NullDefault.StringDefault,
				                                             AccountStatus.ALL);
				if (l_result.IsSuccess && o_Accounts.Count > 0) 
				{
					IAccount o_Account = ServerApplication.NewComponent<IAccount>();

					int iTenants, iOwners ;
					l_result += o_Account.GetMaxOwnersAndTenantsAtAddress(p_iAddressKey,out iOwners, out iTenants);

					// One maximum above 1 is enough to allow an extra active owner.
					bool  b_IsMultipleOwnersTenants = iOwners > 1 || iTenants > 1;
					int groupCount;

					foreach(IAccount acc in o_Accounts)
					{
						if ((acc.Status == AccountStatus.ACTIVE) && (acc.Occupant == "OWNER"))
						{//ACTIVE Account
							if (!b_IsMultipleOwnersTenants)
							{
								groupCount = 2;
								l_result += RenderSecondOwnerMessage(groupCount);
								// If the message fails to render, this account does not block. The
								// loop moves on, and the error stays in l_result.
								if (!l_result.IsSuccess)
                                    continue;
								p_bCanProceedFurther = false;
								// The Done button is switched to close the screen, and the loop
								// stops at the first blocking owner.
								SaveStateValue(m_SVDONEButtonAction, "CLOSE");
								break;
							}
							else
							{
								p_bCanProceedFurther = true;
							}
						}
						else
							if ((acc.Status == AccountStatus.PREVIOUSACTIVE || acc.Status == AccountStatus.TEMPORARYACTIVE) 
							    && acc.Occupant == "OWNER")
						{//PREVIOUSACTIVE Account
							// Previous-active and temporary-active owners, and builder accounts,
							// do not block.
							p_bCanProceedFurther = true;
							continue;

						}
					
							if (acc.Occupant == "BUILDER")
						{//BUILDER Account
							p_bCanProceedFurther = true;
							continue;
						}

					}
				}
				else
				{
					// This branch runs when the load fails as well as when it finds no accounts,
					// so the permit check decides both cases.
					l_result += ValidateCDRBuildingPermitCOO(p_iAddressKey, ref p_bCanProceedFurther);
				}
			}

			
			return l_result;
		}

		/// <summary>
		/// Sets the flag to true first, then blocks only if all of these hold: both licenses are
		/// present, the setup's application type key is greater than 1, and applications of that
		/// type exist at the address. None of them may have a COO issued date. If no applications
		/// are found, the move-in may proceed.
		/// </summary>
		private Result ValidateCDRBuildingPermitCOO(int p_iAddressKey, ref bool p_bCanProceedFurther)
		{
			Result l_result = Result.Success;
			p_bCanProceedFurther = true;
			if (CurrentUser.HasLicense("CDR Billing") && CurrentUser.HasLicense("Utility Billing"))
			{
				IMoveInSetup o_MoveInSetup = (IMoveInSetup)CompList.GetByID(m_MOVEINSETUP);
				if (o_MoveInSetup != null && o_MoveInSetup.CDRBuildingApplicationType.ApplicationTypeKey > 1)
				{
					IBuildingApplicationCollection o_buildingApplications = (IBuildingApplicationCollection)ServerApplication.NewComponent("Welririx.CDR.Building.BuildingApplicationCollection", CurrentUser.UserInfo);
					l_result += o_buildingApplications.LoadBuildingApplicationByAPType( o_MoveInSetup.CDRBuildingApplicationType.ApplicationTypeKey, p_iAddressKey);
					if (l_result.IsSuccess && o_buildingApplications.Count > 0)
					{
						bool b_cooIssued = NullDefault.BoolDefault;
						foreach(IBuildingApplication o_buildingApplication in o_buildingApplications)
						{
							// A single application with an issued date other than the default is
							// enough to allow the move-in.
							if(o_buildingApplication.COOIssuedDateTime != NullDefault.DateTimeDefault)
							{
								b_cooIssued = true;
								break;
							}
						}
						if(!b_cooIssued)
						{
							l_result += RenderPermitNotFoundOrNoCOOMessage();
							p_bCanProceedFurther = false;
						}
					}
				}
			}
			return l_result;
		}

		/// <summary>
		/// Swaps in the group-area view and finds the group area with the given number, so a count
		/// of 2 uses m_MOVEINOWNERGroupArea followed by "2". It then shows the setup's second-owner
		/// text there. A missing group area returns Success with nothing shown, and a missing setup
		/// returns an error.
		/// </summary>
		Result RenderSecondOwnerMessage(int p_iGroupCount)
		{
			Result l_result = Result.Success;

			l_result += SwapView("uccContainsGroupArea", PagePath + "/MoveInAccountGroupArea.ascx");

			if (l_result.IsSuccess)
			{				
				IMoveInSetup o_MoveInSetup = CompList.GetByID(m_MOVEINSETUP) as IMoveInSetup;

				if (o_MoveInSetup!=null)
				{
					GroupArea groupAreaOwner = FindControl(m_MOVEINOWNERGroupArea + p_iGroupCount) as GroupArea;
					if (groupAreaOwner!=null)
					{
						// Clearing first means a repeated render replaces the message instead of
						// adding a second copy.
						groupAreaOwner.Controls.Clear();

						DynamicGUI dgOwnerDetail = new DynamicGUI(groupAreaOwner);
						if ( dgOwnerDetail!= null)
						{
							dgOwnerDetail.SetToDefaultParent();							
							l_result += dgOwnerDetail.AddTextTemplate(m_OCCUPANTMESSAGETextTemplate, "{0}", 760, DynamicGUI.ControlAlignment.Left,true);
							
							if (l_result.IsSuccess)
							{
								dgOwnerDetail.SetParent(m_OCCUPANTMESSAGETextTemplate);
								l_result += dgOwnerDetail.AddLabel(m_OCCUPANTMESSAGELabel, o_MoveInSetup.SecondOwnerMessage.Text, NullDefault.StringDefault,
																															  true, DynamicGUI.ControlAlignment.Center, false, 0, NullDefault.StringDefault, true);
							}
						}
					}
				}
				else
				{
					l_result += new Result(this, ResultCodesApplet.NULLComponent, ResultSeverity.Error,"Null MoveInSetup object in RenderSecondOwnerMessage().");
				}
			}
			return l_result;
		}

		/// <summary>
		/// Adds the move-in date box to the group area numbered p_row without clearing it first.
		/// p_row is passed by ref but is not changed here. Widths follow the setup prompt, so a
		/// 20-character prompt gives 20*7+125 = 265 and 20*7+15 = 155. If the group area is
		/// missing, nothing is added and the result is Success.
		/// </summary>
		private Result RenderMoveInDateSection(IMoveInSetup p_objMoveInSetup, ref int p_row)
		{
			Result l_Result = Result.Success;

			#region Get GroupArea based on PropertyGroupNumber
			GroupArea propertyGroup = FindControl(m_MOVEINOWNERGroupArea + p_row) as GroupArea;
			#endregion
			
			#region MoveInDate

			if (propertyGroup != null)
			{
				DynamicGUI dgOwnerDetail = new DynamicGUI(propertyGroup);
				
				if ( dgOwnerDetail!= null)
				{
					if (l_Result.IsSuccess)
					{
                        l_Result += dgOwnerDetail.AddEditBox(m_MOVEINDATEEditBox, NullDefault.StringDefault, false, 10, NullDefault.StringDefault,
						                                     "Account.MoveInDate", EditBox.TextFormats.Date,
						                                     true, true, p_objMoveInSetup.MoveInDatePrompt.Length * 7 + 125, "99/99/9999", "1/1/1753",
						                                     NullDefault.StringDefault, NullDefault.StringDefault,
						                                     p_objMoveInSetup.MoveInDatePrompt,
						                                     "Move In Date", p_objMoveInSetup.MoveInDatePrompt.Length * 7 + 15, false,
						                                     0,0,0);
					}
				}

			}

			#endregion
			
			return l_Result;
		}

		/// <summary>
		/// Clears the group area for p_ICount and adds a title and a help link for each
		/// provided-services help entry. Then, for each grouped service flagged for the account's
		/// occupant type, it adds a colored area. That area holds notes, instructions and service
		/// fields.
		/// </summary>
		private Result RenderProvidedServicesSection(IAddressServiceCollection p_objAddressServices, int p_ICount)
		{
			Result l_Result = Result.Success;

			
			IMoveInHelpCollection o_MoveInHelps = NewComponent("Welririx.Billing.MoveInHelpCollection", CurrentUser) as IMoveInHelpCollection;
			
			if (o_MoveInHelps!=null)
			{
				l_Result += o_MoveInHelps.LoadMoveInHelp(MoveInHelpLines.ProvidedSevices);
				if (l_Result.IsSuccess)
				{
					#region Get GroupArea based on PropertyGroupNumber
					GroupArea groupAreaOwner = FindControl(m_MOVEINOWNERGroupArea + p_ICount) as GroupArea;
					#endregion
					if (groupAreaOwner!=null)
					{
						int templateCount = NullDefault.IntDefault;
						string templateText = NullDefault.StringDefault;

						groupAreaOwner.Controls.Clear();
						DynamicGUI dgOwnerDetail = new DynamicGUI(groupAreaOwner);
						dgOwnerDetail.SetToDefaultParent();
						l_Result += dgOwnerDetail.AddTextTemplate("ttProvidedServices", NullDefault.StringDefault, 760, false, 0, 0);

						if (l_Result.IsSuccess)
						{
							// The template text gains one placeholder for each label, in order.
							// The title takes the first index, and each help link appends the
							// next, so two help entries give three placeholders.
							templateText = templateText + "{"  + templateCount + "}";
							l_Result += dgOwnerDetail.SetTextTemplateText("ttProvidedServices",  templateText);
							
							if (l_Result.IsSuccess)
							{
								dgOwnerDetail.SetParent("ttProvidedServices");														
								l_Result += dgOwnerDetail.AddLabel("ProvidedServicesTitle", "<B>PROVIDED SERVICES</B>", NullDefault.StringDefault, true);														
								
								if (l_Result.IsSuccess)
								{
									templateCount++;
									
									foreach(IMoveInHelp o_MoveInHelp in o_MoveInHelps)
									{
										templateText = templateText + " {"  + templateCount+ "}";			
										// The placeholder is added to the template text before the
										// label that fills it.
										l_Result += dgOwnerDetail.SetTextTemplateText("ttProvidedServices", templateText);
										templateCount++;
										
										
										// The ID joins the help key and the knowledge base key, so
										// each link is unique within the template.
										l_Result += dgOwnerDetail.AddLabel(m_MOVEINHELPLabel + Converter.CastToString(o_MoveInHelp.MoveInHelpKey) + "_" + o_MoveInHelp.KnowledgeBase.KnowledgeBaseKey,
										                                   "<Font Color = Green >" + o_MoveInHelp.HelpLinkText + "</Font>",
										                                   "OnClickHelpLink",true, DynamicGUI.ControlAlignment.Center, false, 0,
										                                   "MoveInHelp Link for Provided Services",true);
									}
								}
							}
							

							
							if (l_Result.IsSuccess)
							{										

								
								string colorGroupAreaName;

                                string strAccOccupant = NullDefault.StringDefault;
								// Maps the account's occupant to an address-service property name,
								// for example TENANT to "IsForTenants". An occupant outside these
								// three cases leaves the name at the default string.
								IAccount acct = CompList.GetByID(m_ACCOUNT) as IAccount;
								if (acct != null)
								{
									switch (acct.Occupant)
									{
										case "OWNER":
											strAccOccupant = "IsForOwners";
											break;
										case "TENANT":
											strAccOccupant = "IsForTenants";
											break;
										case "BUILDER":
											strAccOccupant = "IsForBuilders";
											break;
									}
								}
								else
								{
								    l_Result += new Result(this, ResultCodesApplet.NULLComponent, ResultSeverity.Error,
								                           "Null Account object in RenderProvidedServicesSection().");
								}

								List<IAddressService> addressServicesList =
									p_objAddressServices.Cast<IAddressService>().ToList();
								// Each group carries a service-options key and a count. The first
								// address service with that key stands for the whole group, and
								// its key names the group's controls.
								IEnumerable<GroupedService> groupedServices = GetGroupedService(p_objAddressServices);

								foreach (GroupedService aService in groupedServices)
								{
									{
                                        IAddressService addressService =
											addressServicesList.FirstOrDefault(
												x =>
												x.ServiceOptions.ServiceOptionsKey ==
												aService.ServiceOptionsKey);

										// Services not flagged for this occupant type get no area.
										if (Convert.ToBoolean(addressService.GetProperty(strAccOccupant)))
										{
											colorGroupAreaName = addressService.ServiceOptions.ServiceDefinition.Service;
											//get count by serviceoption
											if (aService.Count > 1)
											{
												// A group of 3 under the service name "Water" is
												// titled "Water(x3)".
												colorGroupAreaName = String.Format(colorGroupAreaName + "(x{0})", aService.Count);
											}
											ColorGroupArea cgaNewServices;
											
											l_Result +=  CreateColorGroupArea("cgaProvidedServices"  + addressService.AddressServiceKey, 
											                                  colorGroupAreaName, (ColorGroupArea.TitleBarColor)addressService.ServiceOptions.TitleBarColor,
											                                  out cgaNewServices);
                        

											if (l_Result.IsSuccess)
											{
												// The Learn More button is added only when the
												// service option's knowledge base key is greater
												// than 1. That key is stored as the button's rule
												// parameter, and the button is registered both as a
												// positioned control and as a header button.
												if (addressService.ServiceOptions.MoveInKnowledgeBase.KnowledgeBaseKey > 1)
												{
                                                    Button btLearnMore;
													l_Result += CreateButton("btProvidedServiceLearnMore" + addressService.AddressServiceKey,
													                         NullDefault.StringDefault, "OnClickHelpLink", false, NullDefault.StringDefault,
													                         "Billing\\Account\\Move In Account\\LearnMore.gif",
													                         "Billing\\Account\\Move In Account\\LearnMore_mouseover.gif",
													                         "Billing\\Account\\Move In Account\\LearnMore.gif", "Learn More Help Link on this Service", out btLearnMore);
													if (l_Result.IsSuccess)
													{

														btLearnMore.ServerRuleParameter =
															  Converter.CastToString(addressService.ServiceOptions.MoveInKnowledgeBase.KnowledgeBaseKey);
														
														cgaNewServices.PositionedControls.Add(btLearnMore);
														cgaNewServices.HeaderButtons.Add("btProvidedServiceLearnMore" + addressService.AddressServiceKey);                                  
													}
												}

												if (l_Result.IsSuccess)
												{
													// The color area is added at the default level and
													// then made the parent, so that notes and fields
													// land inside it.
													dgOwnerDetail.SetToDefaultParent();
													l_Result += dgOwnerDetail.AddColorGroupArea(cgaNewServices);
													dgOwnerDetail.SetParent("cgaProvidedServices" + addressService.AddressServiceKey);
														
													var cgaControlID = "cgaProvidedServices" + addressService.AddressServiceKey;
													var iMoveInCount = NullDefault.IntDefault;
													var lineBreak = NullDefault.StringDefault;

													// iMoveInCount numbers the labels in this area. A
													// note, when present, takes index 0.
													if  (addressService.ServiceOptions.MoveInNotes != NullDefault.StringDefault )
													{
														l_Result += dgOwnerDetail.AddLabel("lblProvidedMoveInNote" + addressService.AddressServiceKey, 
														                                   addressService.ServiceOptions.MoveInNotes, true, 
															                               "Move In Note for Service Option", NullDefault.StringDefault, true, 760, 0, 0);
														iMoveInCount++;
													}

												    // Distinct non-empty instructions come from every
												    // address service in the group. With a note and two
												    // instructions, the labels take indexes 0, 1 and 2,
												    // and <BR> goes before the two instructions. With no
												    // note, the first instruction gets no break.
												    foreach(var specialInstruction in addressServicesList
                                                        .Where(x => x.ServiceOptions.ServiceOptionsKey == aService.ServiceOptionsKey && !string.IsNullOrEmpty(x.MoveInInstructions))
                                                        .Select(y => y.MoveInInstructions).Distinct())
														{																											
												            if (iMoveInCount > 0)
												            {
												            	lineBreak = "<BR>"; 
												            }
                                                            else
                                                            {
                                                                lineBreak = "";
                                                            }
                                                                
                                                            l_Result += dgOwnerDetail.AddLabel("lblProvidedMoveInNote" + addressService.AddressServiceKey + "_" + iMoveInCount,
                                                                                                lineBreak + specialInstruction, true,
                                                                                                "Move In Note for Service Option", NullDefault.StringDefault, true, 760, 0, iMoveInCount);
												            iMoveInCount++;																											
												        }
														
													if (l_Result.IsSuccess)
													{
														// The parent is reset around each loader so that
														// every loader starts inside this service's area,
														// wherever the previous one left it.
														dgOwnerDetail.SetParent("cgaProvidedServices" + addressService.AddressServiceKey);
														l_Result += LoadServiceFields(addressService, dgOwnerDetail, cgaControlID);
														dgOwnerDetail.SetParent("cgaProvidedServices" + addressService.AddressServiceKey);
													}

													if (l_Result.IsSuccess)
													{
														dgOwnerDetail.SetParent("cgaProvidedServices" + addressService.AddressServiceKey);
														l_Result += LoadQuantityService(addressService, dgOwnerDetail);
													}

													if (l_Result.IsSuccess)
													{
														dgOwnerDetail.SetParent("cgaProvidedServices" + addressService.AddressServiceKey);
														l_Result += LoadGarbageService(addressService, dgOwnerDetail);
													}
												}
											}
										}
									}
								}
							}
						}						
					}	
				}
				else
				{
					// A failed load of the help entries adds an error and renders nothing in the
					// group area.
					l_Result += new Result(this, ResultCodesApplet.FAILEDLoad, ResultSeverity.Error,"Unable to load MoveInHelpCollection in RenderProvidedServicesSection().");
				}
			}
			else
			{			
				l_Result += new Result(this, ResultCodesApplet.NULLComponent, ResultSeverity.Error,"MoveInHelp Collection component is null in RenderProvidedServicesSection().");
			}			
			

			return l_Result;
		}
	}
}
