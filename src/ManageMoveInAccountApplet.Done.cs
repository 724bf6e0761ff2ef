/*
 * Handles the move-in applet's Done, save and close events and the setup work that runs when the
 * move-in section loads. OnClickMoveInOwnerDone validates the page and rebuilds the CompList
 * account's services from the address-service and account-service collections, then opens a
 * confirmation modal. OnSaveMoveInAccount saves the contact, status, customer name and banking
 * data through ManageMoveInAccount and closes the modal view with the OnCloseMoveInAccount
 * callback. Both handlers branch on the Done action state value, and all methods share the
 * components that CompList holds under the applet's m_ constants. LoadMoveInSection chains the
 * quantity table, setup load, address-field check and rendering, stopping at the first failure or
 * flagged error.
 */
using System;
using System.Collections.Generic;
using System.Data;

using Welririx.Core;
using Welririx.Core.Business;
using Welririx.UI.Web;
using Welririx.UI.Web.Controls;
using Welririx.UI.Web.Events;

using Welririx.Resources;

namespace Welririx.Billing
{
	public partial class ManageMoveInAccountApplet : ChildVisualApplet
	{
        /// <summary>
        /// Reads the Done action from state: "CLOSE" only closes the window, and any other value
        /// runs the validation chain and then the service rebuild. A missing state value gives a
        /// FAILEDOperation error. Each validation step runs only while objResult is still a success
        /// and bIsValid is still true.
        /// </summary>
        public Result OnClickMoveInOwnerDone()
        {
            Result objResult = Result.Success;

            object objButtonAction = GetStateValue(ManageMoveInAccountApplet.m_SVDONEButtonAction);
            if (objButtonAction != null)
            {
				string strStateValue = Converter.CastToString(objButtonAction);
				// The "CLOSE" test comes before ValidatePageControls, so closing never triggers
				// page validation.
				if (strStateValue.Equals("CLOSE")) 
				{
					objResult += CloseWindow();
				}
				else if (ValidatePageControls()) 
				{
				    // Each validator receives bIsValid by ref, so one that sets or leaves it false
				    // skips every later step, including the service rebuild, without adding an
				    // error.
				    bool bIsValid = NullDefault.BoolDefault;
				    // LoadSelectedServices may clear this flag, and when cleared neither
				    // confirmation window opens.
				    bool bNeedConfirmationPage = true;
				    objResult += ValidateMoveInDate(ref bIsValid);
                
					if (objResult.IsSuccess) 
					{
						if (bIsValid) 
						{
							objResult += GetEffectiveDate(ref bIsValid);
						}
					}
                    
					if (objResult.IsSuccess) 
					{
						if (bIsValid) 
						{
							objResult += ValidateContactName(ref bIsValid);
						}
					}
                    
					if (objResult.IsSuccess) 
					{
						if (bIsValid) 
						{
							objResult += ValidateContactEmail(ref bIsValid);
						}
					}                    
                    
					if (objResult.IsSuccess) 
					{
						if (bIsValid) 
						{
							// This CompList account is the one OnSaveMoveInAccount later saves, so
							// the services added here are the ones that get stored.
							IAccount objAccount = CompList.GetByID(ManageMoveInAccountApplet.m_ACCOUNT) as IAccount;
							if (objAccount != null) 
							{
								// Clearing first means pressing Done again rebuilds the service
								// list instead of appending duplicates from the earlier press.
								objResult += objAccount.AccountServices.Clear();

								if (objResult.IsSuccess) 
								{
									IAddressServiceCollection objAddressServices = CompList.GetByID(ManageMoveInAccountApplet.m_ADDRESSSERVICES) as IAddressServiceCollection;
									IAccountServiceCollection objAccountServices = CompList.GetByID(ManageMoveInAccountApplet.m_ACCOUNTSERVICES) as IAccountServiceCollection;

									// Both collections must be present, and either one being null
									// gives the single "Address Service Collection" error below.
									if ((objAddressServices != null) && (objAccountServices != null)) 
									{
										// With no address or account services at all, nothing is
										// added to the account. The selected-services load still
										// runs, and the confirmation without services opens.
										if (objAddressServices.Count > 0 || objAccountServices.Count > 0) 
										{
											if (objAddressServices.Count > 0)
											{
												// An address service becomes an account service when
												// it is Optional and the user chose to sign up, or
												// when it is Default and flagged for the account's
												// occupant type.
												foreach (IAddressService objAddressService in objAddressServices) 
												{
													bool bUserServiceSignup = NullDefault.BoolDefault;

													if (objAddressService.ServiceOptions.Availability.Equals(ServiceAvailability.Optional)) 
													{
														// The radio control is found by decorating
														// "rbServiceSignup" plus the service key, so key 12
														// looks up the decorated form of
														// "rbServiceSignup12". Non-optional services never
														// read a control and keep the default signup value.
														object objUserSignup = GetControlValueContaining(GetDecoratedName(("rbServiceSignup" + objAddressService.AddressServiceKey.ToString())));

														if (objUserSignup != null) 
														{
															bUserServiceSignup = Converter.StringToBoolean(Converter.CastToString(objUserSignup));
														}
													}

													string strAddressServiceOccupant = NullDefault.StringDefault;
													// Maps the occupant to the property name for the
													// occupant flag. Any other occupant leaves the name
													// at NullDefault.StringDefault, and that name is
													// still passed to GetProperty below.
													switch (objAccount.Occupant) 
													{
														case "OWNER":
															strAddressServiceOccupant = "IsForOwners"; break;

														case "TENANT":
															strAddressServiceOccupant = "IsForTenants"; break;

														case "BUILDER":
															strAddressServiceOccupant = "IsForBuilders"; break;

														default:
															break;
													}

                                                    // Example: with occupant TENANT, a Default service
                                                    // whose IsForTenants property is true is added,
                                                    // while an Optional service whose radio control is
                                                    // missing is skipped.
                                                    if ((objAddressService.ServiceOptions.Availability.Equals(ServiceAvailability.Optional) && bUserServiceSignup) || (objAddressService.ServiceOptions.Availability.Equals(ServiceAvailability.Default) && Convert.ToBoolean(objAddressService.GetProperty(strAddressServiceOccupant)))) 
													{
														IAccountService objAccountService = NewComponent(m_ACCOUNTSERVICEMoniker, CurrentUser) as IAccountService;
														if (objAccountService != null) 
														{
															// Resets the new component before the address
															// service's key, options, classes and percentages
															// are copied onto it.
															objAccountService.Clear();

															// Copy AddressService(key), ServiceOption, ServiceClass1 and ServiceClass2 to the new Account Service
															objResult += objAccountService.AddressService.CopyFrom(objAddressService);
															objResult += objAccountService.ServiceOptions.CopyFrom(objAddressService.ServiceOptions);
															objResult += objAccountService.ServiceClass1.CopyFrom(objAddressService.ServiceClass1);
															objResult += objAccountService.ServiceClass2.CopyFrom(objAddressService.ServiceClass2);                                                            
                                                            // Copy ComsumptionPercentage and ImperviousPercentage to the new Account Service
															objAccountService.ConsumptionPercentage = objAddressService.ConsumptionPercentage;
															objAccountService.ImperviousPercentage = objAddressService.ImperviousPercentage;
                                                            
															// The three service-field setters each take the
															// account's move-in date and run only while every
															// earlier copy has succeeded.
															if (objResult.IsSuccess) 
															{
                                                                // Set ServiceField1
                                                                objResult += SetAccountServiceField1(objAddressService, objAccountService, objAccount.MoveInDate);
															}
                                                            
															if (objResult.IsSuccess) 
															{
                                                                // Set ServiceField2
																objResult += SetAccountServiceField2(objAddressService, objAccountService, objAccount.MoveInDate);
															}

															if (objResult.IsSuccess) 
															{
                                                                // Set ServiceField3
																objResult += SetAccountServiceField3(objAddressService, objAccountService, objAccount.MoveInDate);
															}
                                                            
															// objResult is shared across loop iterations, so
															// after any failure the later services are still
															// built but never added to the account.
															if (objResult.IsSuccess) 
															{
																objResult += objAccount.AccountServices.Add(objAccountService);
															}
														} 
														else 
														{
															objResult += new Result(this, ResultCodesApplet.NULLComponent, ResultSeverity.Error, "Account Service Collection component is null in OnClickMoveInOwnerDone().");
														}
													}
												}
											}

											if (objAccountServices.Count > 0)
											{
												// Re-adds the account services already held in
												// CompList using the same rule as above. Here the
												// occupant flag is read from ServiceOptions, not
												// from the service itself.
												foreach (IAccountService objAccountService in objAccountServices) 
												{
													bool bUserServiceSignup = NullDefault.BoolDefault;

													if (objAccountService.ServiceOptions.Availability.Equals(ServiceAvailability.Optional)) 
													{
														// The signup control name uses the AccountServiceKey
														// here, where the loop above uses the
														// AddressServiceKey.
														object objUserSignup = GetControlValueContaining(GetDecoratedName(("rbServiceSignup" + objAccountService.AccountServiceKey.ToString())));

														if (objUserSignup != null) 
														{
															bUserServiceSignup = Converter.StringToBoolean(Converter.CastToString(objUserSignup));
														}
													}

													string strAccountServiceOccupant = NullDefault.StringDefault;
													switch (objAccount.Occupant)
													{
														case "OWNER":
															strAccountServiceOccupant = "IsForOwners"; break;
														case "TENANT":
															strAccountServiceOccupant = "IsForTenants"; break;
														case "BUILDER":
															strAccountServiceOccupant = "IsForBuilders"; break;
														default:
															break;
													}

													if ((objAccountService.ServiceOptions.Availability.Equals(ServiceAvailability.Optional) && bUserServiceSignup) || (objAccountService.ServiceOptions.Availability.Equals(ServiceAvailability.Default) && Convert.ToBoolean(objAccountService.ServiceOptions.GetProperty(strAccountServiceOccupant)))) 
													{
														// A fresh component is filled field by field rather
														// than re-adding the existing object.
														IAccountService objAcctService = NewComponent(m_ACCOUNTSERVICEMoniker, CurrentUser) as IAccountService;
														if (objAcctService != null) 
														{
															// Both keys are reset to NullDefault.IntDefault so
															// the copy does not carry the source record's
															// account-service or address-service key.
															objAcctService.AccountServiceKey = NullDefault.IntDefault;
															objAcctService.AddressService.AddressServiceKey = NullDefault.IntDefault;
															objAcctService.ServiceField1Value = objAccountService.ServiceField1Value;
															objAcctService.ServiceField2Value = objAccountService.ServiceField2Value;
															objAcctService.ServiceField3Value = objAccountService.ServiceField3Value;
															objAcctService.ConsumptionPercentage = objAccountService.ConsumptionPercentage;
															objAcctService.ImperviousPercentage = objAccountService.ImperviousPercentage;
															// The service classes are assigned directly, while
															// ServiceOptions is copied with CopyFrom.
															objAcctService.ServiceClass1 = objAccountService.ServiceClass1;
															objAcctService.ServiceClass2 = objAccountService.ServiceClass2;
															objResult += objAcctService.ServiceOptions.CopyFrom(objAccountService.ServiceOptions);

															if (objResult.IsSuccess) 
															{
																objResult += objAccount.AccountServices.Add(objAcctService);
															}
														} 
														else 
														{
															objResult += new Result(this, ResultCodesApplet.NULLComponent, ResultSeverity.Error, "Account Service Collection component is null in OnClickMoveInOwnerDone().");
														}
													}
												}
											}

											if (objResult.IsSuccess) 
											{
												// Runs only after both loops have finished without
												// error. It may clear bNeedConfirmationPage.
												objResult += LoadSelectedServices(ref bNeedConfirmationPage);
											}

											if (objResult.IsSuccess) 
											{
												if (bNeedConfirmationPage) 
												{
													// Stores the page type in state before the
													// confirmation modal opens at the fixed confirm
													// width and height.
													this.SaveStateValue (ManageMoveInAccountApplet.m_SVPAGEType, ManageMoveInAccountApplet.m_CONFIRMATIONPageUrl);
													objResult += OpenModalWindow (PagePath + "/" + ManageMoveInAccountApplet.m_CONFIRMATIONPageUrl, ManageMoveInAccountApplet.m_CONFIRMWidth, ManageMoveInAccountApplet.m_CONFIRMHeight, ManageMoveInAccountApplet.m_CONFIRMATIONPageTitle);
												}
											}
										}
										else 
										{
											// With both collections empty, no services are added,
											// but the selected-services load and the no-service
											// confirmation page still follow.
											objResult += LoadSelectedServices(ref bNeedConfirmationPage);

											if (objResult.IsSuccess) 
											{
												if (bNeedConfirmationPage) 
												{
													this.SaveStateValue (ManageMoveInAccountApplet.m_SVPAGEType, ManageMoveInAccountApplet.m_CONFIRMATIONWITHNOSERVICEPageUrl);
													objResult += OpenModalWindow (PagePath + "/" + ManageMoveInAccountApplet.m_CONFIRMATIONWITHNOSERVICEPageUrl, ManageMoveInAccountApplet.m_CONFIRMWidth, ManageMoveInAccountApplet.m_CONFIRMHeight, ManageMoveInAccountApplet.m_CONFIRMATIONPageTitle);
												}
											}
										}
									}
									else 
									{
										objResult += new Result(this, ResultCodesApplet.NULLComponent, ResultSeverity.Error, "Address Service Collection component is null in OnClickMoveInOwnerDone().");
									}
								}
							} 
							else 
							{
								objResult += new Result(this, ResultCodesApplet.NULLComponent, ResultSeverity.Error, "Account component is null in OnClickMoveInOwnerDone().");
							}
						}
					}
				}
			} 
			else 
			{
				objResult += new Result(this, ResultCodesApplet.FAILEDOperation, ResultSeverity.Error, "Unable to find state value in OnClickMoveInOwnerDone.");
			}
			return objResult;	
        }

        /// <summary>
        /// Unless the Done action is "CONFIRMCLOSE", saves the move-in and then closes the modal
        /// view. "CONFIRMCLOSE" closes the view with the callback and no account. A missing state
        /// value gives a FAILEDOperation error.
        /// </summary>
        public Result OnSaveMoveInAccount()
		{
			Result objResult = Result.Success;

			object oButtonAction = GetStateValue(ManageMoveInAccountApplet.m_SVDONEButtonAction);
			if (oButtonAction != null) 
			{
				string strButtonAction = Converter.CastToString(oButtonAction);
				if (strButtonAction != "CONFIRMCLOSE") 
				{
					// Open the MoveInAccount to manage the addresses for moving in
					IAccount objAccount = CompList.GetByID(ManageMoveInAccountApplet.m_ACCOUNT) as IAccount;
					
					if (objAccount != null) 
					{
						bool bOpenChargePage = false;

						// Retrieives account contact component from the Comp List and save contact information
						IAccountContact objAccountContact = CompList.GetByID(ManageMoveInAccountApplet.m_ACCOUNTCONTACT) as IAccountContact;
						
						if (objAccountContact != null)
						{
							// The contact is added or updated first and then attached to the
							// account's contacts.
							objResult += CheckToAddOrUpdateContactInformation (objAccountContact);
							objResult += objAccount.Contacts.Add(objAccountContact);
						} 
						else 
						{
							// This error leaves objResult failed, so the save block below, which
							// uses the contact, is skipped.
							objResult += new Result(this, ResultCodesApplet.NULLComponent, ResultSeverity.Error, "Account Contact component is null in OnSaveMoveInAccount().");
						}

						if (objResult.IsSuccess)
						{
							// Get the Quantity Datatable from StateVariable 
							DataTable objQuantityDatatable = GetStateValue(ManageMoveInAccountApplet.m_SVQuantityTable) as DataTable;
							/*amend the moveInStatus value */
							objAccount.Status = AccountStatus.MovedIn;
							objAccount.MoveInStatus = MoveInStatus.Active;

                            // Retrieves contact first, middle, last name and add to(Account.customer)
                            string strFullName = NullDefault.StringDefault;
                            objResult += objAccountContact.Identity.GetFullName(out strFullName);
                            if (objResult.IsSuccess)
                            {
                                // Customer is capped at 85 characters and then trimmed. A
                                // 90-character name keeps its first 85 characters, while a
                                // 40-character name is only trimmed.
                                if (strFullName.Length > 85)
                                {
                                    objAccount.Customer = strFullName.Substring(0, 85).Trim();
                                }
                                else
                                {
                                    objAccount.Customer = strFullName.Trim();
                                }

                                // Help to make sure that Account CommentKey 
                                objAccount.Comments.CommentsKey = NullDefault.IntDefault;

                                // ManageMoveInAccount is called only inside this block, so without
                                // a direct debit component in CompList the account is not passed
                                // to it.
                                IAccountDirectDebit objAccountDirectDebit = CompList.GetByID(ManageMoveInAccountApplet.m_ACCOUNTDIRECTDEBIT) as IAccountDirectDebit;

                                // Only occurred when there was data save to AccountDirectDebit Table and 
                                // add data to Identity Bank if the added indentitybanking key is the same as the currently identitybanking key
                                if (objAccountDirectDebit != null)
                                {
                                    // Only occurred when there was data save to identity bank ( null is 0 )
                                    IIdentityBanking objIdentityBank = CompList.GetByID(ManageMoveInAccountApplet.m_IDENTITYBANKING) as IIdentityBanking;

                                    // Banking details are copied only when a banking component
                                    // exists and its routing number differs from
                                    // NullDefault.StringDefault.
                                    if (objIdentityBank != null && objIdentityBank.BankRoutingNumber != NullDefault.StringDefault)
                                    {
                                        // Only a direct debit key above 1 ties the bank identity
                                        // to the contact's identity. A key of 0 or 1 leaves the
                                        // identity key unchanged.
                                        if (objAccountDirectDebit.AccountDirectDebitKey > 1)
                                        {
                                            objIdentityBank.Identity.IdentityKey = objAccountContact.Identity.IdentityKey;
                                        }
                                        objResult += objAccountDirectDebit.IdentityBankingInformation.CopyFrom(objIdentityBank);
                                    }
                                    objResult += objAccount.ManageMoveInAccount(objQuantityDatatable, objAccountDirectDebit);
                                }
                            }
						}

						// Business accounts are reloaded from storage. The key is saved before
						// Clear and restored afterwards so LoadByKey can find the record again.
						if (objResult.IsSuccess && objAccount.Class.IsBusiness) 
						{
							int iAcctKey = objAccount.AccountKey;
							objResult += objAccount.Clear();
							objAccount.AccountKey = iAcctKey;
							objResult += objAccount.LoadByKey();

							// The initial deposit charge page opens only when the reloaded
							// DepositDemand equals NullDefault.DecimalDefault. That call reports
							// through bOpenChargePage whether the page opened.
							if (objResult.IsSuccess && objAccount.DepositDemand == NullDefault.DecimalDefault)
							{
								objResult += OpenInitialDepositChargePage(out bOpenChargePage);
							}
						}

						if (objResult.IsSuccess) 
						{
							// When the charge page has opened, the modal view stays open here.
							if (!bOpenChargePage) 
							{
								// Saves and Updates Account with Service(s)
								objResult += CloseModalView("OnCloseMoveInAccount", objAccount);
							}
						} 
						else 
						{
                            // objResult is replaced by the message box call's result, so the close
                            // call below passes that new result's description rather than the
                            // original error.
                            objResult = OpenMessageBox(objResult.Description, CmdShowMessageBox.MessageBoxType.ERROR, m_MOVEINACCOUNTPageTitle, NullDefault.StringDefault, null, null);
							objResult += CloseModalView("OnCloseMoveInAccount", objResult.Description);
						}
					} 
					else 
					{
						objResult += new Result(this, ResultCodesApplet.NULLComponent, ResultSeverity.Error, "Account component is null in OnSaveMoveInAccount().");
					}
				} 
				else 
				{
					// "CONFIRMCLOSE" closes with the callback name only, so OnCloseMoveInAccount
					// receives no account.
					objResult += CloseModalView("OnCloseMoveInAccount");  
				}
			} 
			else 
			{
				objResult += new Result(this, ResultCodesApplet.FAILEDOperation, ResultSeverity.Error, "ButtonAction State Value not found in OnSaveMoveInAccount().");
			}   
            return objResult;
		}

		public Result OnClickAccountNumberLink()
		{
			Result objResult = Result.Success;

			// The control ID is whatever follows a fixed offset of 7 characters past the last
			// occurrence of m_ACCOUNT in the source ID. If m_ACCOUNT is absent, LastIndexOf
			// returns -1 and the substring starts at index 6.
			string strSourceID = VContext.SourceID;
			string strControlID = strSourceID.Substring(strSourceID.LastIndexOf(m_ACCOUNT) + 7);

			// The extracted ID is passed to a child AccountInformationViewerApplet.
			objResult += CallChildApplet("Welririx.Billing.AccountInformationViewerApplet", null, strControlID);

			return objResult;
		}

		public Result OnCloseMoveInAccount(params object[] p_objAccount)
		{
			Result objResult = Result.Success;

			// With arguments present, the view closes only when the first one is an IAccount, so a
			// string first argument closes nothing. With null or no arguments, it closes
			// unconditionally.
			if ((p_objAccount != null) && p_objAccount.Length > 0) 
			{
				if (p_objAccount[0] is IAccount)
				{
					objResult += CloseModalView(true, p_objAccount);
				}
			}
			else
			{
				objResult += CloseModalView(true, p_objAccount);
			}
			return objResult;
		}

		public Result OnCloseConfirmationPage()
		{
			Result objResult = Result.Success;

			// The "as" cast gives null if CompList holds no IAccount under m_ACCOUNT, and that
			// null is passed on to OnCloseMoveInAccount.
			IAccount objAccount = CompList.GetByID(ManageMoveInAccountApplet.m_ACCOUNT) as IAccount;
			objResult += CloseModalView("OnCloseMoveInAccount", objAccount);
			
			return objResult;
		}

		#region Private Methods
		/// <summary>
		/// Enable Donation and amount field if feature is enable, else disable the controls
		/// </summary>
		/// <returns>Failure or Success Object</returns>
		private Result EnableDonation() 
		{
			Result objResult = Result.Success;

			// The direct cast throws if the created component is not an IFeatureSwitches. Only a
			// null result skips the block.
			IFeatureSwitches objFlagSwitches = (IFeatureSwitches)ServerApplication.NewComponent("Welririx.Billing.FeatureSwitches", CurrentUser);

			if (objFlagSwitches != null) 
			{
				// IsActivated is read below even if this load fails. The failure only shows up in
				// the returned result.
				objResult += objFlagSwitches.LoadBySwitchType(BillingFeatureSwitches.Donation);
						
				EditBox objAmountBox;

				CheckBox objEnableBox = FindControl("includeDonation") as CheckBox;
				if (objEnableBox != null) 
				{
					// The checkbox is toggled through IsVisible and the amount box through
					// Visible, and both follow the same switch.
					objEnableBox.IsVisible = objFlagSwitches.IsActivated;
				}

				objAmountBox = FindControl("donationAmount") as EditBox;
				if (objAmountBox != null) 
				{
					objAmountBox.Visible = objFlagSwitches.IsActivated;
				}
			}

			return objResult;
		}

		/// <summary>
		/// Load the move in section. 
		/// </summary>
		/// <returns>Success or Failure object</returns>
		private Result LoadMoveInSection() {
			// Clears the stored Done action before the rest of the section is built.
			Result objResult = Result.Success;

			SaveStateValue(m_SVDONEButtonAction, NullDefault.StringDefault);

            // Create a DataTable for quantities to be stored in and pass to ManageMoveInAccount.
			objResult += CreateQuantityDataTable ();

			if (objResult.IsSuccess)
			{
                // Load MoveInSetup component and get the MoveInSetup display template string
                IMoveInSetup objMoveInSetup;
                bool bErrorInMoveInSetup = NullDefault.BoolDefault;

                // bErrorInMoveInSetup is set when the setup step has already shown a message, such
                // as a missing setup. It stops the later steps even though objResult may still be
                // a success.
                objResult += LoadMoveInSetup(out objMoveInSetup, ref bErrorInMoveInSetup);

                if (objResult.IsSuccess) 
                {
                    if (!bErrorInMoveInSetup)
                    {
                        objResult += CheckAddressAccountFieldsExist(ref bErrorInMoveInSetup);

                        if (objResult.IsSuccess) 
                        {
                            if (!bErrorInMoveInSetup) 
                            {
                                // Rendering happens only after the setup has loaded and the
                                // address-account fields are confirmed to exist.
                                objResult += RenderMoveInOwner(objMoveInSetup);
                            }
                        }
                    }
                }
			}

			return objResult;
		}

        private Result SetMoveInSetupPrompts(ref IMoveInSetup p_objMoveInSetup)
        {
            Result objResult = Result.Success;

            // Fills each prompt or message that is still NullDefault.StringDefault with a local
            // string, and stops loading further strings after the first failure. Resource keys do
            // not always match property names: OccupantPrompt loads "OccupantAccountPrompt" and
            // TenantNoOwnerMessage loads "NoOwnerMessage".
            if (p_objMoveInSetup.MoveInDatePrompt.Equals(NullDefault.StringDefault)) 
            {
                string strMoveInDatePrompt = NullDefault.StringDefault;
                objResult += ServerApplication.Strings.LoadLocalString(ref strMoveInDatePrompt, this, "MoveInDatePrompt");
                p_objMoveInSetup.MoveInDatePrompt = strMoveInDatePrompt;
            }

            if (objResult.IsSuccess && p_objMoveInSetup.ExistingCustomerPrompt.Equals(NullDefault.StringDefault)) 
            {
                string strExistingCustomerPrompt = NullDefault.StringDefault;
                objResult += ServerApplication.Strings.LoadLocalString(ref strExistingCustomerPrompt, this, "ExistingCustomerPrompt");
                p_objMoveInSetup.ExistingCustomerPrompt = strExistingCustomerPrompt;
            }
                
            if (objResult.IsSuccess && p_objMoveInSetup.SearchCallerPrompt.Equals(NullDefault.StringDefault)) 
            {
                string strSearchCallerPrompt = NullDefault.StringDefault;
                objResult += ServerApplication.Strings.LoadLocalString(ref strSearchCallerPrompt, this, "SearchCallerPrompt");
                p_objMoveInSetup.SearchCallerPrompt = strSearchCallerPrompt;
            }
                
            if (objResult.IsSuccess && p_objMoveInSetup.OccupantPrompt.Equals(NullDefault.StringDefault)) 
            {
                string strOccupantPrompt = NullDefault.StringDefault;
                objResult += ServerApplication.Strings.LoadLocalString(ref strOccupantPrompt, this, "OccupantAccountPrompt");
                p_objMoveInSetup.OccupantPrompt = strOccupantPrompt;
            }

            if (objResult.IsSuccess && p_objMoveInSetup.SecondTenantMessage.Text.Equals(NullDefault.StringDefault)) 
            {
                string strSecondTenantMessage = NullDefault.StringDefault;
                objResult += ServerApplication.Strings.LoadLocalString(ref strSecondTenantMessage, this, "SecondTenantMessage");
                p_objMoveInSetup.SecondTenantMessage.Text = strSecondTenantMessage;
            }

            if (objResult.IsSuccess && p_objMoveInSetup.SecondOwnerMessage.Text.Equals(NullDefault.StringDefault)) 
            {
                string strSecondOwnerMessage = NullDefault.StringDefault;
                objResult += ServerApplication.Strings.LoadLocalString(ref strSecondOwnerMessage, this, "SecondOwnerMessage");
                p_objMoveInSetup.SecondOwnerMessage.Text = strSecondOwnerMessage;
            }

            if (objResult.IsSuccess && p_objMoveInSetup.TenantNoOwnerMessage.Text.Equals(NullDefault.StringDefault)) 
            {
                string strNoOwnerMessage = NullDefault.StringDefault;
                objResult += ServerApplication.Strings.LoadLocalString(ref strNoOwnerMessage, this, "NoOwnerMessage");
                p_objMoveInSetup.TenantNoOwnerMessage.Text = strNoOwnerMessage;
            }

            return objResult;
        }

        private Result LoadMoveInSetup(out IMoveInSetup p_objMoveInSetup, ref bool p_bErrorOccured)
        {
            Result objResult = Result.Success;
            // Set to null first so the caller sees null on every path that does not fully succeed.
            p_objMoveInSetup = null;

            IMoveInSetup objMoveInSetup = CompList.GetByID(ManageMoveInAccountApplet.m_MOVEINSETUP) as IMoveInSetup;

            if (objMoveInSetup != null)
            {
                // Load data from MoveInSetup
                IMoveInSetupCollection objMISCollection = NewComponent(m_MOVEINSETUPSMoniker, CurrentUser) as IMoveInSetupCollection;
                objResult += objMISCollection.Load();

                if (objResult.IsSuccess)
                {
                    if (objMISCollection.Count > 0)
                    {
                        // Only the first loaded setup record is used, and any further records are
                        // ignored.
                        objResult += objMoveInSetup.CopyFrom(objMISCollection[0]);
                        
                        if (objResult.IsSuccess)
                        {
                            objResult += SetMoveInSetupPrompts(ref objMoveInSetup);
                        }

                        if (objResult.IsSuccess)
                        {
                            p_objMoveInSetup = objMoveInSetup;
                        }
                    }
                    else
                    {
                        // Move In Setup is REQUIRED to be configured, Throw Message to stop Move In process.
                        objResult += DisplayMessage("RequiredMoveInSetup", NullDefault.StringDefault);
                        // No records shows a message and sets the error flag, while objResult can
                        // remain a success. A null CompList setup gives an error result but leaves
                        // the flag unchanged.
                        p_bErrorOccured = true;
                    }
                }
            }
            else
            {
                objResult += new Result(this, ResultCodesApplet.NULLComponent, ResultSeverity.Error, "Move In Setup component is null in LoadMoveInSetup().");
            }

            return objResult;
        }

        private Result CheckAddressAccountFieldsExist(ref bool p_bErrorOccured)
        {
            Result objResult = Result.Success;
            
			IAccount objAccount = CompList.GetByID(ManageMoveInAccountApplet.m_ACCOUNT) as IAccount;
            // If no account is in CompList, the check is skipped and a success is returned.
            if (objAccount != null)
            {
                // Throw message. Address Account Fields component need to be configured on the Address before move in process.
                // Exit from process. Check if Address Account Fields component is configured
                IAddressAccountFields objAddressAccountFields = NewComponent("Welririx.Billing.AddressAccountFields", CurrentUser) as IAddressAccountFields;
                if (objAddressAccountFields != null)
                {
                    // To Load the current Address Account Fields for the Address
                    objResult += objAddressAccountFields.LoadAddressAccountFields(objAccount.Address.AddressKey);

                    if (objResult.IsSuccess)
                    {
                        // A successful load that finds no data counts as unconfigured. The flag is
                        // raised only if the message itself displayed successfully.
                        if (objResult.IsNoDataFound)
                        {
                            objResult += DisplayMessage("CreateAddressServiceRequired", NullDefault.StringDefault);
                            
                            if (objResult.IsSuccess)
                            {
                                p_bErrorOccured = true;
                            }
                        }
                    }
                    else
                    {
                        // On a load failure this error is added on top of the load's own result.
                        objResult += new Result(this, ResultCodesApplet.FAILEDLoad, ResultSeverity.Error, "Unable to load AddressAccountFields Collection in CheckAddressAccountFieldsExist().");
                    }
                }
                else
                {
                    objResult += new Result(this, ResultCodesApplet.NULLComponent, ResultSeverity.Error, "AddressAccountFields component is null in CheckAddressAccountFieldsExist().");
                }
            }

            return objResult;
        }

        /// <summary>
        /// Closes the Move In Account window
        /// </summary>
        public Result CloseMoveInWindow(params object[] param)
        {
            Result objResult = Result.Success;

            // Any parameters passed in are ignored.
            objResult += CloseWindow();

            return objResult;
        }

        /// <summary>
        /// Renders the content on Move In Owner section. 
        /// </summary>
        private Result RenderMoveInOwner(IMoveInSetup p_objMoveInSetup)
        {
            Result objResult = Result.Success;

            // Controls will be renders on Move In Owner(1) Section
            int iControlSectionCounter = NullDefault.IntDefault;
            bool toRender = NullDefault.BoolDefault;

            iControlSectionCounter++;

            objResult += RenderAddressSection(p_objMoveInSetup, ref iControlSectionCounter, ref toRender);

            // toRender is set by RenderAddressSection, and address services are loaded only when
            // it asks for them.
            if (toRender && objResult.IsSuccess)
            {
                objResult += LoadAddressServicesOnNoOwnerMovingIn(p_objMoveInSetup, iControlSectionCounter);
            }

            return objResult;
        }

		/// <summary>
		/// Checked if there is any provided address services and optional service for the current occupant
		/// </summary>
		/// <param name="p_objAddressServices">Address Services Collection</param>
		/// <param name="p_bProvidedServices">true, if there is at least 1 address service which is PROVIDED</param>
		/// <param name="p_bOptionalServices">true, if there is at least 1 address service which is OPTIONAL</param>
		private Result ServiceCheck(IAddressServiceCollection p_objAddressServices, ref bool p_bProvidedServices, ref bool p_bOptionalServices) 
		{
			Result objResult = Result.Success;
			// Both out flags are only ever set to true and never reset, so the caller's initial
			// values carry through.
			string strUserServices = NullDefault.StringDefault;
			IAccount objAccount = CompList.GetByID(ManageMoveInAccountApplet.m_ACCOUNT) as IAccount;

            if (objAccount != null)
            {
                switch (objAccount.Occupant) 
                {
                    case "OWNER":
                        strUserServices = "IsForOwners"; break;

                    case "TENANT":
                        strUserServices = "IsForTenants"; break;

                    case "BUILDER":
                        strUserServices = "IsForBuilders"; break;

                    default:
                        break;
                }
            }
            else
            {
                // A missing account adds an error but the loop still runs with the occupant name
                // left at NullDefault.StringDefault.
                objResult += new Result(this, ResultCodesApplet.NULLComponent, ResultSeverity.Error, "Null Account object in ServiceCheck().");
            }

			foreach (IAddressService objAddressService in p_objAddressServices) 
			{
				// Tenants count a Default service as provided when it is flagged for tenants or
				// for owners. Example: a Default service flagged only IsForOwners still sets the
				// provided flag for a tenant. The continue skips the optional test for that
				// service.
				if (strUserServices == "IsForTenants") 
				{
					if (objAddressService.ServiceOptions.Availability.Equals(ServiceAvailability.Default)) 
					{
						if (Convert.ToBoolean(objAddressService.GetProperty("IsForTenants")) || Convert.ToBoolean(objAddressService.GetProperty("IsForOwners"))) 
						{
							p_bProvidedServices = true;
                            continue;
						}
					}

					if (objAddressService.ServiceOptions.Availability.Equals(ServiceAvailability.Optional) && Convert.ToBoolean(objAddressService.GetProperty("IsForTenants"))) 
					{
						p_bOptionalServices = true;
					}
				} 
				else 
				{
					// Other occupants check only their own flag, and Default takes precedence over
					// Optional.
					if (objAddressService.ServiceOptions.Availability.Equals(ServiceAvailability.Default) && Convert.ToBoolean(objAddressService.GetProperty(strUserServices))) 
					{
						p_bProvidedServices = true;
					} 
					else if (objAddressService.ServiceOptions.Availability.Equals(ServiceAvailability.Optional) && Convert.ToBoolean(objAddressService.GetProperty(strUserServices))) 
					{
						p_bOptionalServices = true;
					}
				}
			}

			return objResult;
		}

		/// <summary>
		/// Close the applet with a CloseModalView request
        /// </summary>
        public Result OnClickCancelConfirmation()
        {
            Result objResult = Result.Success;

            // Clears the Done action before closing the modal view with false.
            SaveStateValue(ManageMoveInAccountApplet.m_SVDONEButtonAction, NullDefault.StringDefault);
            objResult += CloseModalView(false);

            return objResult;
        }

        public Result OnConfirmInCorrectAddress(params object [] objYesNo)
        {
            Result objResult = Result.Success;

            // Only an exact, case-sensitive "Yes" as the first argument closes the view. Any other
            // answer leaves it open.
            if (objYesNo.Length > 0 && (Converter.CastToString(objYesNo[0]).Equals ("Yes")))
            {
                objResult += CloseModalView("OnCloseMoveInAccount", null);
            }

            return objResult;
        }

        public Result OnClickIncorrectAddress()
        {
            Result objResult = Result.Success;

            // Shows the InCorrectAddress message as a Yes/No box.
            objResult += DisplayMessage("InCorrectAddress", CmdShowMessageBox.MessageBoxType.YESNO, null);

            return objResult;
        }

        /// <summary>
        /// Close Change Move In Date view and pass back the new effective date back that the user had selected.
        /// </summary>
        public Result OnClickSaveChangeMoveInDate(params object[] objParam)
        {
            Result objResult = Result.Success;
            IAccount objAccount = CompList.GetByID(ManageMoveInAccountApplet.m_ACCOUNT) as IAccount;

            if (objAccount != null)
            {
                // The account's move-in date is sent as a long date string to
                // OnClickCloseChangeMoveInDate on this instance's moniker. With no account,
                // nothing closes.
                string strMoveInDate = objAccount.MoveInDate.ToLongDateString();
                objResult += CloseModalView(VContext.InstanceId, VContext.Moniker.MonikerName, "OnClickCloseChangeMoveInDate", strMoveInDate);
            }
            
            return objResult;
        }
        
        /// <summary>
        /// Close Change Move In Date page and update new effective date with confirmation date
        /// </summary>
        public Result OnClickCloseChangeMoveInDate(params object[] objParam)
        {
            Result objResult = Result.Success;

            // The first argument, when present, is written into the confirmation date label. Null
            // or empty arguments leave the label unchanged.
            if (objParam != null && objParam.Length > 0)
            {
                objResult += SetControlValueContaining(ManageMoveInAccountApplet.m_CONFIRMATIONDATELabel, objParam[0]);
            }
            return objResult;
        }

        /// <summary>
        /// Opens a Change Move In Date view
        /// </summary>
        public Result OnClickChangeMoveInDate()
        {
            Result objResult = Result.Success;

            // Stores the page type in state before the move-in date modal opens at its own width,
            // height and title.
            SaveStateValue (ManageMoveInAccountApplet.m_SVPAGEType, ManageMoveInAccountApplet.m_MOVEINDATEPageUrl);
            objResult += OpenModalWindow(PagePath + "/" + ManageMoveInAccountApplet.m_MOVEINDATEPageUrl, ManageMoveInAccountApplet.m_MOVEINDATEWidth, ManageMoveInAccountApplet.m_MOVEINDATEHeight, ManageMoveInAccountApplet.m_MOVEINDATEPageTitle);

            return objResult;
        }
        #endregion
    }
}
