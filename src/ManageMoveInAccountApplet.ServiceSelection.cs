/*
 * Fills an account's three service-field values from its address service and the move-in form, and
 * composes the HTML summary of services shown for a move-in. SetAccountServiceField1 to 3 repeat
 * one routine, each for its own field. LoadSelectedServices takes the address services, account
 * services and account kept in CompList and validates the quantity and garbage fields of each
 * chosen service. It then picks one of four writers by whether the occupant chose services of its
 * own and whether a tenant's address carries owner-billed services. Each writer stores its text
 * under m_SVServices, and the list builders name each service once with an "(xN)" count and join
 * the last two with "and".
 */
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Text;
using Welririx.Core;
using Welririx.Core.Business;
using Welririx.Core.Data;
using Welririx.UI.Web;

namespace Welririx.Billing
{
	public partial class ManageMoveInAccountApplet : Welririx.UI.Web.ChildVisualApplet
	{
		#region Account Services
		/// <summary>
		/// Sets ServiceField1Value on the account service. A key of 1 or less copies the address
		/// service's value. Otherwise the field is loaded by key: with no move-in prompt the
		/// address value is copied, and with one the price picked from the form's radio options is
		/// used. If the ServiceField component can't be created, a NULLComponent error is added and
		/// the value is left unset.
		/// </summary>
		private Result SetAccountServiceField1(IAddressService p_objAddressService, IAccountService p_objAccountService, System.DateTime p_dtMoveInDate)
		{			
			Result result = Result.Success;
			// This stays NullDefault.DoubleDefault when no option's radio button reads true. That
			// value is then written as the price if the field has a MoveInPrompt; a failed load of
			// the options leaves the account value untouched and is returned.
			double dblSelectedPrice = NullDefault.DoubleDefault;

			// The option lookup runs only when the address's own copy of the field has a prompt,
			// while the later choice reads the prompt of the freshly loaded field, so both must be
			// set for a picked price to reach the account.
			if ( p_objAddressService.ServiceOptions.ServiceField1.MoveInPrompt != NullDefault.StringDefault )
			{
				IServiceFieldRBOptionCollection objServiceFieldRBOptions = NewComponent(m_SERVICEFIELDRBOPTIONSMoniker, this.CurrentUser) as IServiceFieldRBOptionCollection;
				Result optionsResult;

				if (objServiceFieldRBOptions != null)
				{
					optionsResult = Result.Success;
					objServiceFieldRBOptions.ServiceField = p_objAddressService.ServiceOptions.ServiceField1.ServiceFieldKey;
					objServiceFieldRBOptions.SetOrderBy("DisplayOrder",OrderByDirection.Ascending);
					optionsResult += objServiceFieldRBOptions.Load();
					result += optionsResult;
				}
			
				// Options come in display order and the loop does not stop at a match, so when
				// more than one radio reads true the last one in that order supplies the price.
				foreach (IServiceFieldRBOption objServiceFieldRBOption in objServiceFieldRBOptions)
				{
					// Each option's radio control is looked up by the decorated form of
					// "rbServiceField" plus the option key, e.g. key 12 gives "rbServiceField12".
					// A missing control yields null and is skipped.
					object valueOptions = GetControlValueContaining(GetDecoratedName("rbServiceField" + objServiceFieldRBOption.ServiceFieldRBOptionKey));
					if (valueOptions != null && Converter.StringToBoolean(Converter.CastToString(valueOptions)))
					{
						dblSelectedPrice = objServiceFieldRBOption.Value;
					}
				}
			}

			// Keys of 1 or less skip the field lookup and the picked price altogether and copy the
			// address value as it is.
			if ( p_objAddressService.ServiceOptions.ServiceField1.ServiceFieldKey <= 1 )
			{
				p_objAccountService.ServiceField1Value = p_objAddressService.ServiceField1Value;
			}
			else
			{
				// The field record is loaded again by key, and its MoveInPrompt, not the address's
				// copy, decides between the default value and the picked price.
				IServiceField objServiceField = this.NewComponent(m_SERVICEFIELDMoniker, this.CurrentUser) as IServiceField;
				if (objServiceField != null)
				{
					objServiceField.ServiceFieldKey = p_objAddressService.ServiceOptions.ServiceField1.ServiceFieldKey;
					result += objServiceField.Load();
					// A failed field load leaves ServiceField1Value unchanged, and the error is
					// returned to the caller.
					if ( result.IsSuccess )
					{
						if ( objServiceField.MoveInPrompt == NullDefault.StringDefault )
						{
							//--there is no MoveInPrompt so just use default
							p_objAccountService.ServiceField1Value = p_objAddressService.ServiceField1Value;
						}
						else
						{
							//--based on user selection use selected price
							p_objAccountService.ServiceField1Value = dblSelectedPrice;
						}
					}
				}
				else
				{
					result += new Result(this,
								ResultCodesApplet.NULLComponent,
								ResultSeverity.Error,
								"ServiceField component is null in SetAccountServiceField1().");
				}
			}
			return result;
		}

		/// <summary>
		/// Same routine as SetAccountServiceField1, driven by ServiceField2 of the address's
		/// options and writing ServiceField2Value. The radio controls share the "rbServiceField"
		/// prefix and are told apart only by option key.
		/// </summary>
		private Result SetAccountServiceField2(IAddressService p_objAddressService, IAccountService p_objAccountService, System.DateTime p_dtMoveInDate)
		{			
			Result result = Result.Success;
			// Stays NullDefault.DoubleDefault unless a checked radio sets it, and is written as
			// the price when the loaded field has a prompt.
			double dblSelectedPrice = NullDefault.DoubleDefault;

			if ( p_objAddressService.ServiceOptions.ServiceField2.MoveInPrompt != NullDefault.StringDefault )
			{
				IServiceFieldRBOptionCollection objServiceFieldRBOptions = NewComponent(m_SERVICEFIELDRBOPTIONSMoniker, this.CurrentUser) as IServiceFieldRBOptionCollection;
				Result optionsResult;

				if (objServiceFieldRBOptions != null)
				{
					optionsResult = Result.Success;
					objServiceFieldRBOptions.ServiceField = p_objAddressService.ServiceOptions.ServiceField2.ServiceFieldKey;
					objServiceFieldRBOptions.SetOrderBy("DisplayOrder",OrderByDirection.Ascending);
					optionsResult += objServiceFieldRBOptions.Load();
					result += optionsResult;
				}
			
				foreach (IServiceFieldRBOption objServiceFieldRBOption in objServiceFieldRBOptions)
				{
					object valueOptions = GetControlValueContaining(GetDecoratedName("rbServiceField" + objServiceFieldRBOption.ServiceFieldRBOptionKey));
					if (valueOptions != null && Converter.StringToBoolean(Converter.CastToString(valueOptions)))
					{
						dblSelectedPrice = objServiceFieldRBOption.Value;
					}
				}
			}

			if ( p_objAddressService.ServiceOptions.ServiceField2.ServiceFieldKey <= 1 )
			{
				p_objAccountService.ServiceField2Value = p_objAddressService.ServiceField2Value;
			}
			else
			{
				IServiceField objServiceField = this.NewComponent(m_SERVICEFIELDMoniker, this.CurrentUser) as IServiceField;
				if (objServiceField != null)
				{
					objServiceField.ServiceFieldKey = p_objAddressService.ServiceOptions.ServiceField2.ServiceFieldKey;
					result += objServiceField.Load();
					if ( result.IsSuccess )
					{
						if ( objServiceField.MoveInPrompt == NullDefault.StringDefault )
						{
							//--there is no MoveInPrompt so just use default
							p_objAccountService.ServiceField2Value = p_objAddressService.ServiceField2Value;
						}
						else
						{
							//--based on user selection use selected price
							p_objAccountService.ServiceField2Value = dblSelectedPrice;
						}
					}
				}
				else
				{
					result += new Result(this,
								ResultCodesApplet.NULLComponent,
								ResultSeverity.Error,
								"ServiceField component is null in SetAccountServiceField2().");
				}
			}
			return result;
		}

		/// <summary>
		/// Same routine as SetAccountServiceField1, driven by ServiceField3 of the address's
		/// options and writing ServiceField3Value.
		/// </summary>
		private Result SetAccountServiceField3(IAddressService p_objAddressService, IAccountService p_objAccountService, System.DateTime p_dtMoveInDate)
		{			
			Result result = Result.Success;
			double dblSelectedPrice = NullDefault.DoubleDefault;

			if ( p_objAddressService.ServiceOptions.ServiceField3.MoveInPrompt != NullDefault.StringDefault )
			{
				IServiceFieldRBOptionCollection objServiceFieldRBOptions = NewComponent(m_SERVICEFIELDRBOPTIONSMoniker, this.CurrentUser) as IServiceFieldRBOptionCollection;
				Result optionsResult;

				if (objServiceFieldRBOptions != null)
				{
					optionsResult = Result.Success;
					objServiceFieldRBOptions.ServiceField = p_objAddressService.ServiceOptions.ServiceField3.ServiceFieldKey;
					objServiceFieldRBOptions.SetOrderBy("DisplayOrder",OrderByDirection.Ascending);
					optionsResult += objServiceFieldRBOptions.Load();
					result += optionsResult;
				}
			
				foreach (IServiceFieldRBOption objServiceFieldRBOption in objServiceFieldRBOptions)
				{
					object valueOptions = GetControlValueContaining(GetDecoratedName("rbServiceField" + objServiceFieldRBOption.ServiceFieldRBOptionKey));
					if (valueOptions != null && Converter.StringToBoolean(Converter.CastToString(valueOptions)))
					{
						dblSelectedPrice = objServiceFieldRBOption.Value;
					}
				}
			}

			if ( p_objAddressService.ServiceOptions.ServiceField3.ServiceFieldKey <= 1 )
			{
				p_objAccountService.ServiceField3Value = p_objAddressService.ServiceField3Value;
			}
			else
			{
				IServiceField objServiceField = this.NewComponent(m_SERVICEFIELDMoniker, this.CurrentUser) as IServiceField;
				if (objServiceField != null)
				{
					objServiceField.ServiceFieldKey = p_objAddressService.ServiceOptions.ServiceField3.ServiceFieldKey;
					result += objServiceField.Load();
					if ( result.IsSuccess )
					{
						if ( objServiceField.MoveInPrompt == NullDefault.StringDefault )
						{
							//--there is no MoveInPrompt so just use default
							p_objAccountService.ServiceField3Value = p_objAddressService.ServiceField3Value;
						}
						else
						{
							//--based on user selection use selected price
							p_objAccountService.ServiceField3Value = dblSelectedPrice;
						}
					}
				}
				else
				{
					result += new Result(this,
								ResultCodesApplet.NULLComponent,
								ResultSeverity.Error,
								"ServiceField component is null in SetAccountServiceField3().");
				}
			}
			return result;
		}
		#endregion

		#region Save State Values
		/// <summary>
		/// Validates the services chosen on the form and saves the matching summary text.
		/// p_bContinue is passed by reference to the validators, and the summary is built only if
		/// it is still true after validation and every earlier step succeeded. A missing CompList
		/// entry adds a NULLComponent error instead of throwing.
		/// </summary>
		private Result LoadSelectedServices(ref bool p_bContinue)
		{
			Result result = Result.Success;
			
			// CompList must already hold the address services under m_ADDRESSSERVICES. Otherwise
			// only an error is added, and nothing is validated or saved.
			IAddressServiceCollection objAddressServices = CompList.GetByID(m_ADDRESSSERVICES) as IAddressServiceCollection;
			if (objAddressServices != null)
			{
				bool hasOwnServices = NullDefault.BoolDefault;
				foreach (IAddressService objAddressService in objAddressServices)
				{
					// Display OPTIONAL services that were selected
					if ( objAddressService.ServiceOptions.Availability.Equals(ServiceAvailability.Optional) ) 
					{
						// Signup radios are read by the raw name "rbServiceSignup" plus the
						// address service key, not by a decorated name. An absent control counts
						// as not chosen.
						object serviceSignupValue = GetControlValueContaining("rbServiceSignup" + objAddressService.AddressServiceKey);
						if (serviceSignupValue != null)
						{
							bool serviceSignup = Converter.StringToBoolean(Converter.CastToString(serviceSignupValue));
							if (serviceSignup) 
							{
								// Garbage validation runs only when quantity validation succeeded
								// and left p_bContinue true.
								result+= ValidateQuantityField(objAddressService, ref p_bContinue);
								if (result.IsSuccess) 
								{
									if (p_bContinue)
									{
										result+= ValidateGarbageField(objAddressService, ref p_bContinue);
									}
								}
								// An optional service the user chose counts as the occupant's own
								// even if its validation failed. A false p_bContinue in this
								// branch does not end the loop.
								hasOwnServices = true;
							}
						}
					}
					else // Display MANDATORY services
					{
						// Mandatory services are always validated, since they have no signup radio
						// to check.
						result+= ValidateQuantityField(objAddressService, ref p_bContinue);
						if (result.IsSuccess)
						{
							if (p_bContinue)
							{
								result+= ValidateGarbageField(objAddressService, ref p_bContinue);
							}
						}
						// A mandatory service that leaves p_bContinue false stops the loop before
						// it is counted, so later services are not validated.
						if (!p_bContinue) break;
						hasOwnServices = true;
					}
				}

				// Account services already on the move-in account only decide hasOwnServices; they
				// are not validated.
				if (result.IsSuccess)
				{ 
					// Display SELECTED ACCOUNTSERVICES services that were selected
					IAccountServiceCollection objAccountServices = CompList.GetByID(m_ACCOUNTSERVICES) as IAccountServiceCollection;
					if (objAccountServices != null)
					{
						foreach (IAccountService objAccountService in objAccountServices)
						{
							// Display OPTIONAL services that were selected
							if ( objAccountService.ServiceOptions.Availability.Equals(ServiceAvailability.Optional) )
							{
								object serviceSignupValue = GetControlValueContaining("rbServiceSignup" + objAccountService.AccountServiceKey);
								if (serviceSignupValue != null)
								{
									bool serviceSignup = Converter.StringToBoolean(Converter.CastToString(serviceSignupValue));
									if (serviceSignup) 
									{
										hasOwnServices = true;
									}
								}
							} 
							else // Display MANDATORY services
							{
								hasOwnServices = true;
							}
						}
					} 
					else 
					{
						result += new Result(this,
									ResultCodesApplet.NULLComponent,
									ResultSeverity.Error,
									"AccountServiceCollection complist is null in LoadSelectedServices().");
					}

					// Display SELECTED OWNER services ONLY ON moveins where TENANT services were selected
					if (result.IsSuccess)
					{
						// Get CurrentAccount
						if (p_bContinue)
						{
							IAccount objMoveInAccount = CompList.GetByID(m_ACCOUNT) as IAccount;
							if (objMoveInAccount != null)
							{
								StringBuilder sbServices = new StringBuilder();
								// Display OWNER services ONLY ON TENANT
								if ( objMoveInAccount.Occupant == "TENANT" )
								{
									// Owner-billed services are looked up only for a TENANT
									// occupant, so for any other occupant sbServices stays empty
									// and the else branch below is taken.
									result += RenderOccupantOwnerServices(ref sbServices);
								} 

								// There are four outcomes: a tenant with both own and owner
								// services, a tenant with only owner services, an occupant with
								// own services and none from an owner, and an occupant with none
								// at all. The first two need a non-empty owner text and a
								// successful lookup.
								if (sbServices.Length > 0 && result.IsSuccess)
								{
									if (hasOwnServices) 
									{
										// TENANT selected services 
										// OWNER active services exist
										result += TenantHasBothServices(objAddressServices, sbServices);
									}
									else
									{
										// TENANT no services selected
										// OWNER active services exist
										result += TenantHasNoOwnServiceButOwnerService(sbServices);
									}
								}
								else
								{
									if (hasOwnServices) 
									{
										// This summary is built from the move-in account's
										// AccountServices, not from the form's choices.
										result += OwnerOrTenantHasOwnServices(objMoveInAccount.AccountServices);
									}
									else
									{
										result += OwnerOrTenantHasNoServices(objMoveInAccount.Occupant);
									}

								}
							}
							else
							{
								result += new Result(this,
											ResultCodesApplet.NULLComponent,
											ResultSeverity.Error,
											"Account Collection component is null in LoadSelectedServices().");
							}
						}
					}
				}
			} 
			else 
			{
				result += new Result(this,
							ResultCodesApplet.NULLComponent,
							ResultSeverity.Error,
							"AddressServiceCollection complist is null in LoadSelectedServices().");
			}
			return result;
		}

		/// <summary>
		/// Appends to p_sbOwnerServices a bold list of the services on the latest OWNER account at
		/// the move-in account's address. When no owner account is found, or the owner has no
		/// services, nothing is appended, and the caller reads this as no owner services.
		/// </summary>
		private Result RenderOccupantOwnerServices(ref StringBuilder p_sbOwnerServices)
		{
			Result result = Result.Success;
			StringBuilder sbServices = new StringBuilder();

			// Get CurrentOwner
			IAccount objMoveInAccount = CompList.GetByID(m_ACCOUNT) as IAccount;
			if (objMoveInAccount != null)
			{
				IAccount objAccount = this.NewComponent(m_ACCOUNTMoniker, this.CurrentUser) as IAccount;
				if (objAccount != null) 
				{										
					result += objAccount.LoadLatestAccountOnAddress(objMoveInAccount.Address.AddressKey, "OWNER");
					if (result.IsSuccess && !result.IsNoDataFound)
					{
						IAccountServiceCollection objAccountServices = this.NewComponent(m_ACCOUNTSERVICESMoniker, this.CurrentUser) as IAccountServiceCollection;
						if (objAccountServices != null)
						{
							result += objAccountServices.LoadAccountServices(objAccount.AccountKey,true,false);
							if (result.IsSuccess && objAccountServices.Count > 0)
							{
								// Worked example: owner services Water, Water and Sewer give
								// "<B>Water(x2), Sewer, ". The trailing ", " is then cut and the
								// last comma becomes the joiner, ending as "<B>Water(x2)</B> and
								// <B> Sewer</B >". The space after the joiner's "<B>" comes from
								// the removed comma's own space.
								sbServices.AppendFormat("<B>");
								sbServices.AppendFormat(GetMoveinSummaryServiceString(objAccountServices).ToString());
								// Being longer than the 3 characters of "<B>" means at least one
								// service name was added.
								if (sbServices.Length > 3)
								{
									sbServices.Remove((sbServices).ToString().Length - 2, 2);
									int lastIndex = sbServices.ToString().LastIndexOf(",");
									int startIndex = sbServices.ToString().IndexOf(',');
									// A comma remains only when two or more distinct services are
									// listed, and IndexOf returns -1 otherwise. With three or
									// more, only the last comma is replaced, e.g. "<B>A, B</B> and
									// <B> C".
									if (startIndex > 0)
									{
										sbServices.Replace(",", "</B> and <B>", lastIndex, 1);
									}
									sbServices.AppendFormat("</B >");
									p_sbOwnerServices.Append(sbServices);
								}
							}
						}
						else 
						{
							result += new Result(this,
										ResultCodesApplet.NULLComponent,
										ResultSeverity.Error,
										"AccountService Collection component is null in RenderOccupantOwnerServices().");
						}
					}
				}
				else 
				{
					result += new Result(this,
								ResultCodesApplet.NULLComponent,
								ResultSeverity.Error,
								"Account Collection component is null in RenderOccupantOwnerServices().");
				}
			}
			else
			{
				result += new Result(this,
							ResultCodesApplet.NULLComponent,
							ResultSeverity.Error,
							"MoveInAccount object not found in RenderOccupantOwnerServices().");
			}
			return result;
		}

		/// <summary>
		/// Saves one bold sentence saying the occupant has no billable service at this address,
		/// with the occupant in lower case, so "TENANT" yields "...for this tenant at this
		/// address."
		/// </summary>
		private Result OwnerOrTenantHasNoServices(string p_sOccupant)
		{
			Result result = Result.Success;
			StringBuilder sbServices = new StringBuilder();
			// TENANT or OWNER no services selected
			// OWNER no active services exist
			// -OR-
			// TENANT no services selected
			// OWNER no active services exist
			
			if (p_sOccupant.Equals("TENANT"))
			{
				sbServices.Append("<B>There is no billable service currently for this " + Converter.CastToString(p_sOccupant).ToLower() + " at this address.</B>");
			}
			else
			{
				sbServices.Append("<B>There is no billable service currently for this " + Converter.CastToString(p_sOccupant).ToLower() + " at this address.</B>");
			}
			// Passes the StringBuilder itself to SaveStateValue under m_SVServices, as the other
			// writers do.
			this.SaveStateValue(m_SVServices, sbServices);

			return result;
		}

		/// <summary>
		/// Turns a comma-separated list of names into one entry per distinct name, in order of
		/// first appearance, each followed by ", " and given an "(xN)" count when repeated. Every
		/// space is stripped before splitting, including spaces inside names, and empty pieces such
		/// as the one after a trailing comma are dropped. Example: "Water, Sewer, Water, " gives
		/// "Water(x2), Sewer, ".
		/// </summary>
		private StringBuilder GetMoveinSummaryServiceString(StringBuilder accountServices) 
		{
			IList<string> list = accountServices.ToString().Replace(" ", string.Empty).Split(',').ToList();
			var query = list.GroupBy(service => service.ToString())
				.Select(grp => new { Key = grp.Key, Count = grp.Count() });

			StringBuilder sbService = new StringBuilder();
			foreach (var o in query)
			{
				if (!o.Key.Equals(string.Empty))
				{
					sbService.Append(o.Key);
					sbService.Append(o.Count > 1 ? string.Format("(x{0})", o.Count) : string.Empty);
					sbService.Append(", ");
				}
			}
			return sbService;
		}

		/// <summary>
		/// Lists every service, optional and mandatory, with no prefix.
		/// </summary>
		private StringBuilder GetMoveinSummaryServiceString(IAccountServiceCollection accountServices)
		{
			return GetMoveinSummaryServiceString(accountServices, string.Empty, true);
		}

		/// <summary>
		/// Lists services once per ServiceOptionsKey, with "(xN)" when N &gt; 1, each followed by
		/// ", ". The list is prefixed with stringToAppend. When includeOptionalServices is false,
		/// only mandatory services are listed.
		/// </summary>
		private StringBuilder GetMoveinSummaryServiceString(IAccountServiceCollection accountServices, string stringToAppend, bool includeOptionalServices)
		{
			StringBuilder sbService = new StringBuilder();

			// Copied to a list because it is scanned again for each group below.
			IEnumerable<IAccountService> accServices = accountServices.Cast<IAccountService>().ToList();
			IEnumerable<GroupedService> query;

			// include all optional and mandatory services
			if (includeOptionalServices)
			{
				// Groups are keyed by ServiceOptionsKey and come in order of first appearance, so
				// two account services on the same options become one "(x2)" entry.
				query = accServices.GroupBy(accser => new { ServiceOptionsKey = accser.ServiceOptions.ServiceOptionsKey })
				.Select(
				grp =>
				new GroupedService
				{
					ServiceOptionsKey = grp.Key.ServiceOptionsKey,
					Count = grp.Count()
				});
			}
			else
			{ // only include mandatory services
				query = accServices.Where(accser => accser.ServiceOptions.Availability.Equals(ServiceAvailability.Mandatory))
				.GroupBy(accser => new { ServiceOptionsKey = accser.ServiceOptions.ServiceOptionsKey })
				.Select(
				grp =>
				new GroupedService
				{
					ServiceOptionsKey = grp.Key.ServiceOptionsKey,
					Count = grp.Count()
				});
			}

			sbService.AppendFormat(stringToAppend);
			foreach (GroupedService groupedService in query)
			{
				// The name shown for a group comes from the first account service with that key,
				// which exists because the group was built from the same list.
				var accser = accServices.FirstOrDefault(x => x.ServiceOptions.ServiceOptionsKey == groupedService.ServiceOptionsKey);
				sbService.Append(accser.ServiceOptions.ServiceDefinition.Service);

				sbService.Append(groupedService.Count > 1 ? string.Format("(x{0})", groupedService.Count) : string.Empty);
				sbService.Append(", ");
			}

			return sbService;
		}

		/// <summary>
		/// Saves "You will receive &lt;B&gt;" followed by the services of p_objAccountServices. For
		/// example, Water twice and Sewer give "You will receive &lt;B&gt;Water(x2)&lt;/B&gt; and
		/// &lt;B&gt; Sewer &lt;/B &gt; services.", and a lone Water gives "You will receive
		/// &lt;B&gt;Water &lt;/B &gt; service."
		/// </summary>
		private Result OwnerOrTenantHasOwnServices(IAccountServiceCollection p_objAccountServices)
		{
			Result result = Result.Success;
			
			// TENANT or OWNER services selected
			// OWNER SERVICES
			StringBuilder sbService = GetMoveinSummaryServiceString(p_objAccountServices, "You will receive <B>", true);

			if (result.IsSuccess)
			{
				// The prefix is exactly 20 characters, so only a list with at least one service is
				// trimmed and worded; an empty list saves the bare prefix.
				if (sbService.Length > 20)
				{
					// remove last comma
					sbService.Remove((sbService).ToString().Length - 2, 2);
					// With one group no comma is left and IndexOf returns -1, so the joiner is not
					// inserted.
					int lastIndex = sbService.ToString().LastIndexOf(",");
					int startIndex = sbService.ToString().IndexOf(',');
                    if (startIndex > 0)
                    {
						sbService.Replace(",", "</B> and <B>", lastIndex, 1);
					}
					// Plural wording is used when the text holds the inserted "and" joiner.
					bool containsAnd = sbService.ToString().Contains("</B> and <B>");
					if (containsAnd)
					{
						sbService.AppendFormat(" </B > services.");
					}
                    else
                    {
						sbService.AppendFormat(" </B > service.");
                    }            					
					
				}
				this.SaveStateValue(m_SVServices, sbService);
			} 
			return result;
		}

		/// <summary>
		/// Saves the owner list with "is" or "are billed to the owner", then a line saying the
		/// tenant has none. Example: "&lt;B&gt;Water&lt;/B &gt;" becomes "&lt;B&gt;Water&lt;/B &gt;
		/// service is billed to the owner." followed by the no-service sentence.
		/// </summary>
		private Result TenantHasNoOwnServiceButOwnerService(StringBuilder p_sbServices)
		{
			// TENANT no services selected
			// OWNER active services exist
			
			Result result = Result.Success;
			StringBuilder sbServices = new StringBuilder();
			sbServices.Append(p_sbServices);
			// The plural is chosen when RenderOccupantOwnerServices inserted its joiner, which
			// happens when the owner has two or more distinct services.
			bool containsAnd = p_sbServices.ToString().Contains("</B> and <B>");
			if (containsAnd)
			{
				sbServices.Append(" services are billed to the owner.");
			}
			else
			{
				sbServices.Append(" service is billed to the owner.");
			}
			sbServices.AppendFormat("<BR><BR><B>&nbsp;There is no billable service currently for this tenant.</B>");
			this.SaveStateValue(m_SVServices, sbServices);

			return result;
		}

		/// <summary>
		/// Saves the owner sentence followed by a second sentence that lists the tenant's own
		/// services as billed to the tenant. The tenant list uses the same choice rules as
		/// LoadSelectedServices: optional address and account services count when their signup
		/// radio reads true, and mandatory ones always count.
		/// </summary>
		private Result TenantHasBothServices(IAddressServiceCollection p_objAddressServices, StringBuilder p_sbServices)
		{
			// TENANT services selected
			// OWNER active services exist
			Result result = Result.Success;
			bool containsAnd = p_sbServices.ToString().Contains("</B> and <B>");

			StringBuilder sbServices = new StringBuilder();
			if (containsAnd)
			{
				// Singular or plural is chosen by whether the owner list holds the "and" joiner.
				sbServices.AppendFormat(p_sbServices.ToString() + " are billed to the owner.");
			}
			else
			{
				sbServices.AppendFormat(p_sbServices.ToString() + " is billed to the owner.");
			}

			// Collects each tenant service as "Name, " so that the string overload of
			// GetMoveinSummaryServiceString can merge duplicates across both collections.
			StringBuilder localServices = new StringBuilder();
			// Build Tenant service string
			foreach (IAddressService objAddressService in p_objAddressServices)
			{
				if (!result.IsSuccess) break;
				if ( objAddressService.ServiceOptions.Availability.Equals(ServiceAvailability.Optional) ) // Display OPTIONAL services that were selected
				{
					object serviceSignupValue = GetControlValueContaining("rbServiceSignup" + objAddressService.AddressServiceKey);
					if (serviceSignupValue != null)
					{
						bool serviceSignup = Converter.StringToBoolean(Converter.CastToString(serviceSignupValue));
						if (serviceSignup) 
						{
							localServices.Append(objAddressService.ServiceOptions.ServiceDefinition.Service + ", ");
						}
					}
				}
				else // Display MANDATORY services
				{
					localServices.Append(objAddressService.ServiceOptions.ServiceDefinition.Service + ", ");
				}
			}
			// Add Tenant additional account services
			if (result.IsSuccess)
			{
				// Display SELECTED ACCOUNTSERVICES services that were selected
				IAccountServiceCollection objAccountServices = CompList.GetByID(m_ACCOUNTSERVICES) as IAccountServiceCollection;
				if (objAccountServices != null)
				{
					foreach (IAccountService objAccountService in objAccountServices)
					{
						// Display OPTIONAL services that were selected
						if ( objAccountService.ServiceOptions.Availability.Equals(ServiceAvailability.Optional) )
						{
							object serviceSignupValue = GetControlValueContaining("rbServiceSignup" + objAccountService.AccountServiceKey);
							if (serviceSignupValue != null)
							{
								bool serviceSignup = Converter.StringToBoolean(Converter.CastToString(serviceSignupValue));
								if (serviceSignup) 
								{
									localServices.Append(objAccountService.ServiceOptions.ServiceDefinition.Service + ", ");
								}
							}
						} 
						else // Display MANDATORY services
						{
							localServices.Append(objAccountService.ServiceOptions.ServiceDefinition.Service + ", ");
						}
					}
				} 
				else 
				{
					result += new Result(this,
								ResultCodesApplet.NULLComponent,
								ResultSeverity.Error,
								"AccountServiceCollection complist is null in LoadSelectedServices().");
				}
			}

			if (result.IsSuccess)
			{ 
				// When no tenant services were collected, only the owner sentence is saved.
				if (localServices.Length > 0)
				{
					// The summary step strips spaces, so a name such as "Storm Water" shows as
					// "StormWater" here, unlike in the owner list.
					localServices = GetMoveinSummaryServiceString(localServices);
					
					// Example: choosing Water and Sewer gives "Water, Sewer, ", which ends as
					// "<BR><BR><B>Water</B> and <B> Sewer</B> are billed to you."
					localServices.Insert(0, "<BR><BR><B>");

					// remove last comma
					localServices.Remove((localServices).ToString().Length - 2, 2);					
					// The prefix holds no comma, so a comma is found only when two or more
					// distinct services remain.
					int lastIndex = localServices.ToString().LastIndexOf(",");
					int startIndex = localServices.ToString().IndexOf(',');
					if (startIndex > 0)
					{
						localServices.Replace(",", "</B> and <B>", lastIndex, 1);
					}

					bool containsAnd2 = localServices.ToString().Contains("</B> and <B>");
					if (containsAnd2)
					{
						localServices.AppendFormat("</B> are billed to you.");
					}
					else
					{
						localServices.AppendFormat("</B> is billed to you.");
					}
				}
				sbServices.Append(localServices);
				this.SaveStateValue(m_SVServices, sbServices);
			}

			return result;
		}
			
		/// <summary>
		/// Runs the quantity checks for one address service against the quantity table kept in
		/// state under m_SVQuantityTable. Without that table, or when the quantity field or item
		/// component can't be created, nothing is checked, no error is added and p_bContinue is
		/// left as it was. A failed field load is returned without calling
		/// ValidateQuantityFieldAndItems.
		/// </summary>
		private Result ValidateQuantityField(IAddressService objAddressService, ref bool p_bContinue)
		{
			Result result = Result.Success;
			
			DataTable objQuantityDataTable;
			objQuantityDataTable = this.GetStateValue(m_SVQuantityTable) as DataTable;
			if (objQuantityDataTable != null)
			{
				// Get any Quantity Fields that may exist for this Facility
				IQuantityFieldCollection objQuantityFields = this.NewComponent(m_QUANTITYFIELDMoniker, this.CurrentUser) as IQuantityFieldCollection;
				if (objQuantityFields != null)
				{
					// Only the quantity fields of this service's options are loaded, in display
					// order.
					objQuantityFields.ServiceOptions = objAddressService.ServiceOptions.ServiceOptionsKey;
					objQuantityFields.SetOrderBy("DisplayOrder",OrderByDirection.Ascending);
					result += objQuantityFields.Load();
					if (result.IsSuccess)
					{
						// Check for prepopulated QuantityItemDataTable to be loaded in QuantityItemCollection
						IQuantityItemCollection objQuantityItemCollection = this.NewComponent(m_QUANTITYITEMSMoniker, this.CurrentUser) as IQuantityItemCollection;
						if (objQuantityItemCollection != null)
						{
							// p_bContinue is passed on by reference, so the outcome of
							// ValidateQuantityFieldAndItems reaches LoadSelectedServices.
							result += ValidateQuantityFieldAndItems(objQuantityDataTable, objQuantityFields, objQuantityItemCollection, ref p_bContinue);
						}
					}
				}
			}
			return result;
		}
		#endregion
	}
}
