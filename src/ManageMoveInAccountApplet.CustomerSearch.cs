/*
 * Provides the customer search, address lookup and contact-information rendering for a move-in
 * account applet. PerformSingleCustomerSearch turns the entered contact fields into filters, skips
 * field combinations already tried, loads matching identities and passes each one to
 * LoadAccountContact, which fills the caller's results table. LoadSearchGridByAddress fills the
 * same kind of grid from the accounts at one address. LoadSeasonalAddressHelpLinks rebuilds the
 * seasonal-address heading controls, and RenderContactInformation swaps in the contact-information
 * control and then renders comments and the seasonal address as the setup directs. Each method
 * adds its step results into one Result, and most skip later steps once it is no longer
 * successful.
 */
using System;
using System.Linq;
using System.Web.UI;
using Welririx.Core;
using Welririx.Core.Business;
using Welririx.Core.Data;
using Welririx.Core.Data.Paging;
using Welririx.Resources;
using Welririx.UI.Web;
using Welririx.UI.Web.Controls;
using System.Data;
using System.Collections.Generic;

namespace Welririx.Billing
{
	/// <summary>
	/// A Move In Account Search Applet
	/// </summary>
	public partial class ManageMoveInAccountApplet : ChildVisualApplet
	{
        /// <summary>
        /// With a null customerSearch every field is optional and only non-empty values become
        /// filters. With a non-null one, its Include flags mark required fields, and any required
        /// field left empty returns Success at once with nothing loaded. For example, if
        /// IncludeFirstName and IncludeLastName are set, firstName is "Ann" and lastName is empty,
        /// the method returns at the last-name check and the first-name filter already added is
        /// discarded. Rows are added to searchResults only through LoadAccountContact.
        /// </summary>
        Result PerformSingleCustomerSearch(IMoveInCustSearch customerSearch, 
                                          string firstName, 
                                          string lastName, 
                                          string last4, 
                                          string email, 
                                          string phone, 
                                          string license,
                                          DataTable searchResults,
                                          List<SearchContactHistory> previousSearches
                                          )
        {
            Result result = Result.Success;
          
            // Records which fields took part in this search, not their values, so it can be
            // compared with previousSearches.
            SearchContactHistory history = new SearchContactHistory();
           
            // Paging is off and the load is capped at 100 records, so a broad search returns at
            // most 100 identities.
            IContactIdentityCollection idcoll = NewComponent<IContactIdentityCollection>();
		    idcoll.AutoPage = false;
		    idcoll.MaxRecords = 100;

            DBOperativeCollection searchcoll = new DBOperativeCollection();

            if(customerSearch == null || 
               customerSearch.IncludeFirstName
            ){
                if(customerSearch != null &&
                   string.IsNullOrEmpty(firstName)
                ){
                    return result;
                }

                if(!string.IsNullOrEmpty(firstName)){
                    searchcoll.AddSearch<IContactIdentity>(	x => 
						    x.FirstName == firstName
					    );    
                    history.FirstName = true;
                }
            }

            if(customerSearch == null || 
               customerSearch.IncludeLastName
            ){
                if(customerSearch != null &&
                   string.IsNullOrEmpty(lastName)
                ){
                    return result;
                }

                if(!string.IsNullOrEmpty(lastName)){
                    searchcoll.AddSearch<IContactIdentity>(	x => 
						    x.LastName == lastName
					    );

                    history.LastName = true;
                }    
            }
            
            if(customerSearch == null || 
               customerSearch.IncludeID
            ){
                if(customerSearch != null &&
                   string.IsNullOrEmpty(last4)
                ){
                    return result;
                }

                if(!string.IsNullOrEmpty(last4)){
                    searchcoll.AddSearch<IContactIdentity>(	x => 
						    x.IDLast4 == last4
					    );

                    history.Last4 = true;
                }
            }
            
            if(customerSearch == null || 
               customerSearch.IncludePhone
            ){
                if(customerSearch != null &&
                   string.IsNullOrEmpty(phone)
                ){
                    return result;
                }

                if(!string.IsNullOrEmpty(phone)){
                    // A phone value matches if it equals the day, mobile or evening number of the
                    // identity's contacts.
                    searchcoll.AddSearch<IContactIdentity>(	x => 
						    ( (IContact) x.Contacts).DayPhone == phone ||
						    ( (IContact) x.Contacts).MobileNumber == phone ||
						    ( (IContact) x.Contacts).EveningPhone == phone
					    );

                    history.Phone = true;
                }
            }
            
            if(customerSearch == null || 
               customerSearch.IncludeEmail
            ){
                if(customerSearch != null &&
                   string.IsNullOrEmpty(email)
                ){
                    return result;
                }

                if(!string.IsNullOrEmpty(email)){
                    searchcoll.AddSearch<IContactIdentity>(	x => 
						    ( (IContact) x.Contacts).EMailAddress == email
					    );

                    history.Email = true;
                }
            }

            if(customerSearch == null || 
               customerSearch.IncludeLicense
            ){
                if(customerSearch != null &&
                   string.IsNullOrEmpty(license)
                ){
                    return result;
                }

                if(!string.IsNullOrEmpty(license)){
                    searchcoll.AddSearch<IContactIdentity>(	x => 
						    x.DriverLicenseNumber == license
					    );

                    history.License = true;
                }    
            }

            // No load runs if no filter was added, for example when customerSearch is null and
            // every field is empty. Duplicates are judged only by the six flags. A second search
            // on first and last name with different names therefore matches the earlier entry and
            // is skipped, and Success is returned.
            if(searchcoll.Count > 0 &&
               !previousSearches.Any(prior => 
                         prior.FirstName == history.FirstName
                         && prior.LastName == history.LastName
                         && prior.Last4 == history.Last4
                         && prior.Phone == history.Phone
                         && prior.Email == history.Email
                         && prior.License == history.License
               )
            ){
                // Keeps only identities that have no expire date or one that is today or later. It
                // is added after the Count check above, so that check counts only the user's own
                // filters.
                searchcoll.Add<IContactIdentity>(x => ((x.ExpireDate == NullDB.Value.TYPED_NULL || x.ExpireDate >=  ServerApplication.GetDateToday())));

                // Contact expiry is filtered only when the search used contact fields (email or
                // phone), so that identities found by name, ID or license are not dropped because
                // of their contacts.
                if(history.Email || history.Phone){
                    searchcoll.Add<IContactIdentity>(x => ( (IContact) x.Contacts).ExpireDate == NullDB.Value.TYPED_NULL || ( (IContact) x.Contacts).ExpireDate >=  ServerApplication.GetDateToday());
                }

                // The combination is recorded before the load, so it counts as tried even if the
                // load fails.
                previousSearches.Add(history);

                //now let's do our load...
                DBOperativeCollection selectcoll = new DBOperativeCollection();
                // Only these identity columns are read, and the distinct selection keeps one row
                // per unique combination of them.
                selectcoll.Add(new IDOperativeByCommonID("Resources","ContactIdentity.IdentityKey"));
                selectcoll.Add(new IDOperativeByCommonID("Resources","ContactIdentity.FirstName"));
                selectcoll.Add(new IDOperativeByCommonID("Resources","ContactIdentity.LastName"));
                selectcoll.Add(new IDOperativeByCommonID("Resources","ContactIdentity.MiddleName"));
                selectcoll.Add(new IDOperativeByCommonID("Resources","ContactIdentity.IDLast4"));
                selectcoll.Add(new IDOperativeByCommonID("Resources","ContactIdentity.DriverLicenseNumber"));

                selectcoll.IsDistinctSelection = true;

                result += idcoll.Load(selectcoll,searchcoll,null,true,true,MappingScope.ReadShallow);

                if(result.IsSuccess &&
                    idcoll.Count > 0
                ){
                    // Each identity is expanded into the results table by LoadAccountContact. A
                    // failure there is added to the result, but the loop goes on to the remaining
                    // identities.
                    foreach(IContactIdentity identity in idcoll){
                        result += LoadAccountContact(ref searchResults, identity);
                    }
                }
            }
          
            return result;
        }


        /// <summary>
        /// Loads every account at the given address key and adds one grid row per effective contact
        /// on each account. The table must already have all the gc columns used here, or the
        /// assignment throws and is caught below.
        /// </summary>
        Result LoadSearchGridByAddress(DataTable p_dtSearchResult, Int32 p_iAddressKey)
		{
			Result result = Result.Success;
			IAccountCollection accCol = NewComponent(m_ACCOUNTSMoniker, base.CurrentUser) as IAccountCollection;
			if ( accCol != null )
			{
				accCol.Address = p_iAddressKey;
				result += accCol.Load();
				if ( result.IsSuccess )
				{
                    foreach(IAccount account in accCol)
                    {
                        foreach(IAccountContact aco in account.Contacts)
                        {
                            // Contacts that are not effective get no row.
                            if (aco.Contact.IsEffective)
                            {
                                DataRow searchRow = p_dtSearchResult.NewRow();
                                // Any exception while filling a row, such as a missing column,
                                // becomes a FAILEDOperation error and ends the loop over this
                                // account's contacts. The check after that loop then stops the
                                // outer account loop too.
                                try 
                                {
                                    searchRow["gcContactIdentityKey"] = aco.Identity.IdentityKey;
                                    searchRow["gcAccountContactKey"] = aco.AccountContactKey;
                                    searchRow["gcAccountKey"] = account.AccountKey;
                                    searchRow["gcSelect"] = "Select";
                                    searchRow["gcName"] = aco.Identity.FullName;
                                    searchRow["gcSSN"] = aco.Identity.IDLast4;
                                    searchRow["gcDayPhone"] = aco.Contact.DayPhone;
                                    searchRow["gcEveningPhone"] = aco.Contact.EveningPhone;
                                    searchRow["gcMobilePhone"] = aco.Contact.MobileNumber;
                                    searchRow["gcEmail"] = aco.Contact.EMailAddress;
                                    searchRow["gcLicense"] = aco.Identity.DriverLicenseNumber;
                                    
                                    String address = NullDB.Value.StringDefault;
                                    // If the address cannot be formatted, the result fails and
                                    // this row is never added. Later contacts of the same account
                                    // also get no rows, because the check below still sees the
                                    // failure, and the account loop then stops.
                                    result += account.Address.AsString(ref address);
                                    
                                    if(result.IsSuccess)
                                    {
                                        searchRow["gcServiceAddress"] = address;
                                        searchRow["gcAccount"] = account.Number;
                                        searchRow["gcStatus"] = account.Status;
                                        // An open date equal to the default is left unset in the
                                        // row instead of showing the default date.
                                        if (account.OpenDate != NullDB.Date.DateTimeDefault)
                                        {
                                            searchRow["gcOpenDate"] = account.OpenDate.ToShortDateString();
                                        }
                                        p_dtSearchResult.Rows.Add(searchRow);

                                    }
                                } 
                                catch (Exception ex) 
                                {
                                    result += new Result(this, ResultCodesApplet.FAILEDOperation, ResultSeverity.Error, ex.Message);
                                    break;
                                }
                            }
                        }
               
                        if (!result.IsSuccess)
						    break;
                    }
				}			
				else
				{
					result += new Result(this, ResultCodesApplet.FAILEDLoad, ResultSeverity.Error, "Unable to Load AccountCollection object in LoadSearchGridByAddress().");
				}
			}			
			else 
			{
				result += new Result(this, ResultCodesApplet.NULLComponent, ResultSeverity.Error, "Null AccountCollection object in LoadSearchGridByAddress().");
			}
			return result;
		}
       
		/// <summary>
		/// If the gaSeasonalAddressHeading control is not found, nothing is built and Success is
		/// returned. Otherwise its old children are cleared first, so repeated calls do not stack
		/// duplicate headings.
		/// </summary>
		Result LoadSeasonalAddressHelpLinks(MoveInShowFields p_eShowSeasonalAddressHeading)
		{
            Result result = Result.Success;
			GroupArea gaSeasonalAddressHeading = (GroupArea) FindControl("gaSeasonalAddressHeading");
			if ( gaSeasonalAddressHeading != null )
			{
                gaSeasonalAddressHeading.Controls.Clear();
                DynamicGUI objPageGUI = new DynamicGUI(gaSeasonalAddressHeading);
				if ( objPageGUI != null )
				{
					// The text template is added at the default parent. SetParent below then makes
					// later labels and help links be added under that template, which uses the
					// "{0} {1}" text.
					objPageGUI.SetToDefaultParent();
					result += objPageGUI.AddTextTemplate(m_SEASONALADDRESSHEADINGTextTemplate, NullDefault.StringDefault,754,DynamicGUI.ControlAlignment.AlignLeft, true);
					if ( result.IsSuccess )
						result += objPageGUI.SetTextTemplateText(m_SEASONALADDRESSHEADINGTextTemplate, "{0} {1}");
					if ( result.IsSuccess )
						objPageGUI.SetParent(m_SEASONALADDRESSHEADINGTextTemplate);
					if ( result.IsSuccess )
                    {
                        // In Update mode the title is a label wired to OnClickSeasonalAddressLink,
                        // and in Display mode it is the same label without a handler. Any other
                        // value adds no title, but the Clear label and help links are still added.
                        if (p_eShowSeasonalAddressHeading == MoveInShowFields.Update)
                        {
                            result += objPageGUI.AddLabel(m_SEASONALADDRESSTITLELabel, "<B>Seasonal Address</B>", "OnClickSeasonalAddressLink", true, DynamicGUI.ControlAlignment.AlignMiddle, false, 0, NullDefault.StringDefault, true);
                        }
                        else if (p_eShowSeasonalAddressHeading == MoveInShowFields.Display)
                        {
                            result += objPageGUI.AddLabel(m_SEASONALADDRESSTITLELabel, "<B>Seasonal Address</B>", NullDefault.StringDefault, true, DynamicGUI.ControlAlignment.AlignMiddle, false, 0, NullDefault.StringDefault, true);
                        }
                    }
					if ( result.IsSuccess )
						result += objPageGUI.AddLabel(m_CLEARLabel, "Clear", "OnClickClearLink", true, DynamicGUI.ControlAlignment.AlignMiddle, false, 0, NullDefault.StringDefault, true);
					if ( result.IsSuccess )
						result += LoadHelpLinks(objPageGUI, MoveInHelpLines.SeasonalAddress, 2, m_SEASONALADDRESSHEADINGTextTemplate);
				}
			}
			return result;
		}
       
        /// <summary>
        /// For a new customer, the address on the account-contact component is set before the view
        /// is swapped, if that component exists in CompList. p_objMoveInSetup is read only at the
        /// end, and only if every earlier step succeeded.
        /// </summary>
        Result RenderContactInformation(string p_sDecoratorID, bool p_bForExistingCustomer, IMoveInSetup p_objMoveInSetup)
		{
			Result result = Result.Success;			

			if (!p_bForExistingCustomer)
			{
				IAccountContact accountContact = CompList.GetByID(m_ACCOUNTCONTACT) as IAccountContact;	
				if(accountContact != null )
				{
					result += SetsContactInformationAddress(ref accountContact);
				}
			}
			if (result.IsSuccess)
				result += SwapView(p_sDecoratorID + m_CONTACTINFORMATIONUserControl, PagePath + "/MoveInAccountContactInformation.ascx");
			// For the en-nz culture the ebCIState field is made not required. The culture name is
			// lower-cased, so the comparison ignores case.
			if (result.IsSuccess &&
				ServerApplication.SysConfig.Culture.Name.ToLower().Equals("en-nz")
			) 
			{
				result += SetControlAttribute("ebCIState", "Required", false);
			}
            if( result.IsSuccess)  
                result += LoadContactInformationHelpLinks();
            if (result.IsSuccess)
            {
                // Existing and new customers each use their own setup flags for both comments and
                // the seasonal address. The seasonal address is rendered only if the comments
                // rendered successfully.
                if (p_bForExistingCustomer)
                {
                    result += RenderContactComments(p_objMoveInSetup.ShowCommentsForExistingContact);
                    if (result.IsSuccess)
                        result += RenderSeasonalAddress(p_objMoveInSetup.ShowSeasonalAddressForExistingContact);
                }
                else
                {
                    result += RenderContactComments(p_objMoveInSetup.ShowCommentsForNewContact);
                    if (result.IsSuccess)
                        result += RenderSeasonalAddress(p_objMoveInSetup.ShowSeasonalAddressForNewContact);
                }
            }
			return result;	
		}
    }
}
