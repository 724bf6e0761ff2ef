/*
 * Runs the move-in account workflow for one property address. SetDefaultValues creates new
 * business components and registers each in CompList under a fixed string key. The InitView
 * overloads read the account back from CompList, load its address by key, store this page's URL as
 * the page type in view state, and open the move-in modal window. InitialLoad later reads that
 * page type to choose which section or confirmation page to render, and CleanUpStateSettings
 * clears those state keys. InitView needs SetDefaultValues to have registered the account first;
 * otherwise it returns success without opening anything.
 */
using System;
using System.Web;
using Welririx.Core;
using Welririx.Core.Business;
using Welririx.CRM;
using Welririx.Resources;
using Welririx.UI.Web;
using Welririx.UI.Web.Controls;
using System.Linq;

namespace Welririx.Billing
{
    public partial class ManageMoveInAccountApplet : ChildVisualApplet
    {
        #region Member Variables
        /// <summary>
        /// Monikers passed to NewComponent to name the type of business component to create.
        /// SetDefaultValues uses the account contact, move-in setup, address services, account,
        /// deposit charge, account services, direct debit and identity banking monikers. Each
        /// result is cast to the matching interface.
        /// </summary>
        private const string m_ADDRESSSERVICESMoniker                   = "Welririx.Billing.AddressServiceCollection";
        private const string m_SERVICEFIELDHELPSMoniker                 = "Welririx.Billing.ServiceFieldHelpCollection";
        private const string m_SERVICEFIELDMoniker                      = "Welririx.Billing.ServiceField";
        private const string m_SERVICEFIELDRBOPTIONSMoniker             = "Welririx.Billing.ServiceFieldRBOptionCollection";
        private const string m_SERVICEFIELDRBOPTIONHELPSMoniker         = "Welririx.Billing.ServiceFieldRBOptionHelpCollection";
        private const string m_MOVEINHELPMoniker                        = "Welririx.Billing.MoveInHelpCollection";
        private const string m_GARBAGEFIELDMoniker                      = "Welririx.Billing.GarbageFieldCollection";
        private const string m_GARBAGEFIELDHELPMoniker                  = "Welririx.Billing.GarbageFieldHelpCollection";
        private const string m_GARBAGEITEMSMoniker                      = "Welririx.Billing.GarbageItemCollection";
        private const string m_GARBAGEITEMHELPSMoniker                  = "Welririx.Billing.GarbageItemHelpCollection";
        private const string m_SOLIDWASTEROUTEADDRESSMoniker            = "Welririx.SolidWasteManagement.SolidWasteRouteAddress";
        private const string m_SOLIDWASTEROUTEMoniker                   = "Welririx.SolidWasteManagement.SolidWasteRoute";
        private const string m_ACCOUNTSERVICEMoniker                    = "Welririx.Billing.AccountService";
        private const string m_KNOWLEDGEBASEMoniker                     = "Welririx.CRM.KnowledgeBase";
        private const string m_ADDRESSACCOUNTFIELDSMoniker              = "Welririx.Billing.AddressAccountFields";
        private const string m_QUANTITYFIELDMoniker                     = "Welririx.Billing.QuantityFieldCollection";
        private const string m_QUANTITYFIELDHELPMoniker                 = "Welririx.Billing.QuantityFieldHelpCollection";
        private const string m_QUANTITYITEMSMoniker                     = "Welririx.Billing.QuantityItemCollection";
        private const string m_QUANTITYITEMHELPSMoniker                 = "Welririx.Billing.QuantityItemHelpCollection";
        private const string m_ACCOUNTMoniker                           = "Welririx.Billing.Account";
        private const string m_DEPOSITCHARGEMoniker                     = "Welririx.Billing.DepositCharge";
        private const string m_MOVEINSETUPSMoniker                      = "Welririx.Billing.MoveInSetupCollection";
        private const string m_MOVEINSETUPMoniker                       = "Welririx.Billing.MoveInSetup";
        private const string m_MOVEINCUSTSEARCHESMoniker                = "Welririx.Billing.MoveInCustSearchCollection";
        private const string m_ADDRESSALERTSMoniker                     = "Welririx.Property.AddressAlertCollection";
        private const string m_MOVEINHELPSMoniker                       = "Welririx.Billing.MoveInHelpCollection";
        private const string m_ACCOUNTCONTACTMoniker                    = "Welririx.Billing.AccountContact";
        private const string m_CONTACTIDENTITIESMoniker                 = "Welririx.Resources.ContactIdentityCollection";
        private const string m_ACCOUNTCONTACTSMoniker                   = "Welririx.Billing.AccountContactCollection";
        private const string m_ACCOUNTSMoniker                          = "Welririx.Billing.AccountCollection";
        private const string m_CALCDETAILSMoniker                        = "Welririx.Resources.RateTable.CalculationDetailCollection";
        private const string m_AddressAccountFieldMoniker               = "Welririx.Billing.AddressAccountFields";
        private const string m_IDENTITYBANKINGMoniker                   = "Welririx.Resources.IdentityBanking";
        private const string m_ACCOUNTDIRECTDEBITMoniker                = "Welririx.Billing.AccountDirectDebit";

        /// <summary>
        /// File names of the direct debit user controls. The paired control IDs and the heading
        /// template follow just below.
        /// </summary>
        private const string m_DirectDebitPage                          = "MoveInAccountDirectDebitPage.ascx";
        private const string m_DirectDebitPageDetail                    = "MoveInAccountDirectDebitPageDetail.ascx";

        /// <summary>
        /// CompList keys for the identity banking and direct debit components that SetDefaultValues
        /// registers, plus IDs of direct debit labels and a heading template.
        /// </summary>
        private const string m_IDENTITYBANKING                          = "IdentityBanking";
        private const string m_ACCOUNTDIRECTDEBIT                       = "AccountDirectDebit";
        private const string m_DirectDebitNo                            = "lblDirectDebitNo";
        private const string m_DirectDebitYes                           = "lblDirectDebitYes";
        private const string m_DirectDebitPrevious                      = "lblDirectDebitPrevious";
        private const string m_DIRECTDEBITHEADINGTextTemplate           = "ttDirectDebitHeading";

        /// <summary>
        /// Moniker for the account service collection, which SetDefaultValues registers under
        /// m_ACCOUNTSERVICES.
        /// </summary>
        private const string m_ACCOUNTSERVICESMoniker                   = "Welririx.Billing.AccountServiceCollection";

        /// <summary>
        /// Width and height pairs passed to OpenModalWindow. InitView uses the move-in account
        /// pair; the others belong to the date-change, confirmation and deposit windows.
        /// </summary>
        private const int m_MOVEINACCOUNTWidth                          = 870;
        private const int m_MOVEINACCOUNTHeight                         = 800;
        private const int m_MOVEINDATEWidth                             = 400;
        private const int m_MOVEINDATEHeight                            = 256;
        private const int m_CONFIRMWidth                                = 665;
        private const int m_CONFIRMHeight                               = 440;
        private const int m_INITIALDEPOSITWidth                         = 665;
        private const int m_INITIALDEPOSITHeight                        = 400;

        /// <summary>
        /// Window titles that go with the modal sizes above; InitView passes the move-in account
        /// title.
        /// </summary>
        private const string m_CONFIRMATIONPageTitle                    = "Move In Account - Confirmation";

        private const string m_INITIALDEPOSITPageTitle                  = "Initial Deposit Charge Confirmation";
        private const string m_MOVEINACCOUNTPageTitle                   = "Move In Account";
        private const string m_MOVEINDATEPageTitle                      = "Change Move In Date";

        /// <summary>
        /// Identifier of the address search applet.
        /// </summary>
        private const string m_ADDRESSSEARCHApplet                      = "Welririx.Property.AddressSearchApplet";

        /// <summary>
        /// Page URLs. m_PAGEURL is used twice: PageUrl builds the window address from it, and
        /// InitView saves it as the page type. InitialLoad compares the stored page type against
        /// these names to choose what to render.
        /// </summary>
        private const string m_PAGEURL                                  = "ManageMoveInAccount.aspx";
        private const string m_CONFIRMATIONPageUrl                      = "MoveInAccountConfirmation.aspx";
        private const string m_INITIALDEPOSITPageUrl                    = "MoveInAccountInitialDepositConfirmation.aspx";
        private const string m_CONFIRMATIONWITHNOSERVICEPageUrl         = "MoveInAccountConfirmationWithNoService.aspx";
        private const string m_MOVEINDATEPageUrl                        = "MoveInAccountModifyMoveInDate.aspx";

        /// <summary>
        /// User control file names for the search, identification, seasonal address, contact, blank
        /// and alert sections of the move-in form.
        /// </summary>
        private const string m_SEARCHPARAMETERPage                      = "MoveInAccountSearchParameter.ascx";
        private const string m_SEARCHBYADDRESSPage                      = "MoveInAccountSearchByAddress.ascx";
        private const string m_CUSTOMERIDENTIFICATIONCOMMENTSPage       = "MoveInAccountCustomerIdentificationComments.ascx";
        private const string m_SEASONALADDRESSCOMMENTSPage              = "MoveInAccountSeasonalAddressComments.ascx";
        private const string m_SEASONALADDRESSPage                      = "MoveInAccountSeasonalAddress.ascx";
        private const string m_SEASONALADDRESSHEADINGPage               = "MoveInAccountSeasonalAddressHeading.ascx";
        private const string m_CONTACTINFORMATIONPage                   = "MoveInAccountContactInformation.ascx";
        private const string m_CUSTOMERIDENTIFICATIONHEADINGPage        = "MoveInAccountCustomerIdentificationHeading.ascx";
        private const string m_CUSTOMERIDENTIFICATIONPage               = "MoveInAccountCustomerIdentification.ascx";
        private const string m_CUSTOMERSEARCHPage                       = "MoveInAccountCustomerSearch.ascx";
        private const string m_BLANKPage                                = "MoveInAccountBlank.ascx";
        private const string m_CIALERTSPage                             = "MoveInAccountCIAlerts.ascx";

        /// <summary>
        /// CompList keys. SetDefaultValues registers components under these names, and InitView
        /// fetches the account with GetByID(m_ACCOUNT), so both sides must use the same string.
        /// </summary>
        private const string m_ADDRESSSERVICES                          = "AddressServiceCollection";
        private const string m_ACCOUNT                                  = "Account";
        private const string m_DEPOSITCHARGE                            = "DepositCharge";
        private const string m_MOVEINSETUPS                             = "MoveInSetupCollection";
        private const string m_MOVEINSETUP                              = "MoveInSetup";
        private const string m_ADDRESS                                  = "Address";
        private const string m_ACCOUNTCONTACT                           = "AccountContact";
        private const string m_ACCOUNTSERVICES                          = "AccountServiceCollection";

        /// <summary>
        /// View-state keys. CleanUpStateSettings clears each one together with the decorator,
        /// done-button, line-item-rate and surety bond keys further down.
        /// </summary>
        private const string m_SVQuantityTable                          = "QuantityCountDataTable";

        private const string m_SVServices                               = "AddedServices";
        private const string m_SVPAGEType                               = "PageType";
        private const string m_SVUCCBusinessTypeServicesID              = "BusinessTypeServicesID";

        /// <summary>
        /// Product family name and the direct debit group area ID.
        /// </summary>
        private const string m_PROPERTYProductFamily                    = "Property";
        private const string m_DirectDebitGroupArea                     = "gaDirectDebitMovein";

        /// <summary>
        /// IDs of group areas on the move-in form.
        /// </summary>
        private const string m_MOVEINOWNERGroupArea                     = "gaMoveInOwner";
        private const string m_CIALERTSGroupArea                        = "gaCIAlerts";
        private const string m_CONFIRMATIONGroupArea                    = "gaConfirmation";
        private const string m_CONFIRMATION2GroupArea                   = "gaConfirmation2";
        private const string m_CONFIRMATION3GroupArea                   = "gaConfirmation3";
        private const string m_SEARCHPARAMETERGroupArea                 = "gaSearchParameter";
        private const string m_CUSTIDENTHEADGroupArea                   = "gaCustIdentHead";

        /// <summary>
        /// IDs of user control instances on the form.
        /// </summary>
        private const string m_SEARCHPARAMETERUserControl               = "UCCSearchParameter";
        private const string m_SEARCHAREAUserControl                    = "UCCSearchArea";
        private const string m_CUSTOMERIDENTIFICATIONHEADINGUserControl = "UCCCustomerIdentificationHeading";
        private const string m_CUSTOMERIDENTIFICATIONUserControl        = "UCCCustomerIdentification";
        private const string m_CIALERTSUserControl                      = "UCCCIAlerts";
        private const string m_COMMENTSCIUserControl                    = "UCCCommentsCI";
        private const string m_COMMENTSSAUserControl                    = "UCCCommentsSA";
        private const string m_CONTACTINFORMATIONUserControl            = "UCCContactInformation";
        private const string m_SEASONALADDRESSHEADINGUserControl        = "UCCSeasonalAddressHeading";
        private const string m_SEASONALADDRESSUserControl               = "UCCSeasonalAddress";


        /// <summary>
        /// IDs of the grid and labels on the move-in and confirmation pages.
        /// </summary>
        private const string m_SEARCHOPTIONGrid                         = "gdSearchOption";
        private const string m_LOCATEBYSERVICEADDRESSLabel              = "lblLocateByServiceAddress";
        private const string m_INITIALDEPOSITLabel                      = "lblInitialDeposit";
        private const string m_MODIFYLabel                              = "lblModify";
        private const string m_ADDCOMMENTSCILabel                       = "lblAddCommentsCI";
        private const string m_ADDCOMMENTSSALabel                       = "lblAddCommentsSA";
        private const string m_CUSTOMERIDENTIFICATIONTITLELabel         = "lblCustomerIdentificationTitle";
        private const string m_SEASONALADDRESSTITLELabel                = "lblSeasonalAddressTitle";
        private const string m_IMAGELabel                               = "lblImage";
        private const string m_ALERTTEXTLabel                           = "lblAlertText";
        private const string m_MOVEINHELPLabel                          = "lblMoveInHelp";
        private const string m_ADDRESSLabel                             = "lblAddress";
        private const string m_SPACERLabel                              = "lblSpacer";
        private const string m_TEXTLabel                                = "lblText";
        private const string m_EXISTINGCUSTOMERPROMPTLabel              = "lblExistingCustomerPrompt";
        private const string m_YESLabel                                 = "lblYes";
        private const string m_NOLabel                                  = "lblNo";
        private const string m_CONFIRMATIONNAMELabel                    = "lblConfirmationName";
        private const string m_CONFIRMATIONMESSAGELabel                 = "lblConfirmationMessage";
        private const string m_CONFIRMATIONPART3Label                   = "lblConfirmationPart3";
        private const string m_CHANGELINKLabel                          = "lblChangeLink";
        private const string m_CONFIRMATIONDATELabel                    = "lblConfirmationDate";
        private const string m_ONLabel                                  = "lblOn";
        private const string m_SEARCHCALLERPROMPTLabel                  = "lblSearchCallerPrompt";
        private const string m_ADDNEWCONTACTLabel                       = "lblAddNewContact";
        private const string m_STARTSEARCHLabel                         = "lblStartSearch";
        private const string m_CLEARLabel                               = "lblClear";
        private const string m_CONTACTINFORMATIONTITLELabel             = "lblContactInformationTitle";

        /// <summary>
        /// IDs of edit boxes for the contact name, title and address.
        /// </summary>
        private const string m_TITLEEditBox                             = "ebTitle";
        private const string m_CIADDRESSEditBox                         = "ebCIAddress";
        private const string m_FIRSTNAMEEditBox                         = "ebFirstName";
        private const string m_LASTNAMEEditBox                          = "ebLastName";

        /// <summary>
        /// IDs of edit boxes for the search titles.
        /// </summary>
        private const string m_SEARCHIDTITLEEditBox                     = "ebSearchIDTitle";
        private const string m_SEARCHPHONETITLEEditBox                  = "ebSearchPhoneTitle";
        private const string m_SEARCHEMAILTITLEEditBox                  = "ebSearchEmailTitle";
        private const string m_SEARCHLICENSETITLEEditBox                = "ebSearchLicenseTitle";

        /// <summary>
        /// IDs of edit boxes for the move-in date, business type and seasonal address effective
        /// range.
        /// </summary>
        private const string m_MOVEINDATEEditBox                        = "ebMoveInDate";
        private const string m_BUSINESSTYPEEditBox                      = "ebBusinessType";
        private const string m_SAEFFECTIVEFROMEditBox                   = "ebSAEffectiveFrom";
        private const string m_SAEFFECTIVETOEditBox                     = "ebSAEffectiveTo";

        /// <summary>
        /// IDs of text templates for the section headings.
        /// </summary>
        private const string m_CUSTOMERIDENTIFICATIONHEADINGTextTemplate = "ttCustomerIdentificationHeading";
        private const string m_SEASONALADDRESSHEADINGTextTemplate       = "ttSeasonalAddressHeading";
        private const string m_CONTACTINFORMATIONTextTemplate           = "ttContactInformation";
        private const string m_CONTACTSECTIONTextTemplate               = "ttContactSection";
        private const string m_MOVEINADDRESSTextTemplate                = "ttMoveInAddress";

        /// <summary>
        /// IDs of the text templates and labels for the occupant prompt and messages, plus group
        /// areas.
        /// </summary>
        private const string m_OCCUPANTDETAILSTextTemplate              = "ttOccupantDetails";
        private const string m_OCCUPANTPROMPTTextTemplate               = "ttOccupantPrompt";
        private const string m_OCCUPANTPROMPTLabel                      = "lblOccupantPrompt";
        private const string m_OCCUPANTPROMPTOWNERLabel                 = "lblOccupantPromptOwner";
        private const string m_OCCUPANTPROMPTTENANTLabel                = "lblOccupantPromptTenant";
        private const string m_UCC5                                     = "UCC5";
        private const string m_OCCUPANTMESSAGETextTemplate              = "ttOccupantMessage";
        private const string m_OCCUPANTMESSAGELabel                     = "lblOccupantMessage";
        private const string m_OCCUPANTSERVICESMESSAGELabel             = "lblOccupantServicesMessage";
        private const string m_UCCCONTAINERGroupArea                    = "gaUCCContainer";
        private const string m_ADDRESSSECTIONTextTemplate               = "ttAddressSection";

        /// <summary>
        /// More view-state keys, cleared in CleanUpStateSettings, and two CSS property names.
        /// </summary>
        private const string m_SVUCCDecoratorID                         = "UCCDecoratorID";
        private const string m_SVDONEButtonAction                       = "DoneButtonAction";
        private const string m_SVHTLINEITEMRATES                        = "htLineItemRates";
        private const string m_SVSURETYBOND                             = "SuretyBond";
        private const string m_LEFTStyle                                = "left";
        private const string m_POSITIONStyle                            = "position";
  
        /// <summary>
        /// Per-instance occupant counter. It starts at 0 on every new applet object.
        /// </summary>
        private int         iOccupantCount                              = 0;


        #endregion
        #region Properties

        /// <summary>
        /// Joins the base page path and the page file name with a slash. For example, a PagePath of
        /// "/Billing" gives "/Billing/ManageMoveInAccount.aspx". InitView opens the modal window at
        /// this address.
        /// </summary>
        protected override string PageUrl
        {
            get { return base.PagePath + "/" + m_PAGEURL; }
        }

        #endregion
        #region Set Default Values

        /// <summary>
        /// Builds the applet's working set of empty components. Each one is created from its
        /// moniker with the current user and added to CompList under its key, so later methods can
        /// fetch it by that key. A component is registered only if NewComponent returns an object
        /// that casts to the expected interface. Otherwise the `as` cast yields null, nothing is
        /// added, and GetByID for that key later returns no component.
        /// </summary>
        protected override Result SetDefaultValues() 
        {
            Result lr_Result = Result.Success;

            // The base defaults run first. If they fail, IsSuccess is false, no components are
            // created, and the failing result is returned.
            lr_Result += base.SetDefaultValues();

            if (lr_Result.IsSuccess)
            {
                // Any null or wrong-typed creation is skipped silently rather than reported, so
                // the returned result reflects only the base call.
                IAccountContact lr_AccountContact = base.NewComponent(m_ACCOUNTCONTACTMoniker, CurrentUser) as IAccountContact;

                if (lr_AccountContact != null)
                {
                    CompList.Add(lr_AccountContact, m_ACCOUNTCONTACT);
                }

                IMoveInSetup lr_MoveInSetup = base.NewComponent(m_MOVEINSETUPMoniker, CurrentUser) as IMoveInSetup;

                if (lr_MoveInSetup != null)
                {
                    CompList.Add(lr_MoveInSetup, m_MOVEINSETUP);
                }

               IAddressServiceCollection lr_AddressServices = base.NewComponent(m_ADDRESSSERVICESMoniker, CurrentUser) as IAddressServiceCollection;

               if (lr_AddressServices != null)
               {
                   CompList.Add(lr_AddressServices, m_ADDRESSSERVICES);
               }

               IAccount lr_Account = base.NewComponent(m_ACCOUNTMoniker, CurrentUser) as IAccount;

               if (lr_Account != null)
               {
                   CompList.Add(lr_Account, m_ACCOUNT);
               }

               IDepositCharge lr_DepositCharge = base.NewComponent(m_DEPOSITCHARGEMoniker, CurrentUser) as IDepositCharge;

               if (lr_DepositCharge != null)
               {
                   CompList.Add(lr_DepositCharge, m_DEPOSITCHARGE);
               }

               IAccountServiceCollection lr_AccountServices = base.NewComponent(m_ACCOUNTSERVICESMoniker, CurrentUser) as IAccountServiceCollection;

               if (lr_AccountServices != null)
               {
                   CompList.Add(lr_AccountServices, m_ACCOUNTSERVICES);
               }
               IAccountDirectDebit lr_AccountDirectDebit = base.NewComponent(m_ACCOUNTDIRECTDEBITMoniker, CurrentUser) as IAccountDirectDebit;
               if (lr_AccountDirectDebit != null)
               {
                   CompList.Add(lr_AccountDirectDebit, m_ACCOUNTDIRECTDEBIT);
               }
               IIdentityBanking lr_IdentityBanking = base.NewComponent(m_IDENTITYBANKINGMoniker, CurrentUser) as IIdentityBanking;
               if (lr_IdentityBanking != null)
               {
                   CompList.Add(lr_IdentityBanking, m_IDENTITYBANKING);
               }

            }

            return lr_Result;

        } // SetDefaultValues

        /// <summary>
        /// Runs the base cleanup, then clears every view-state key this applet writes. After this,
        /// InitialLoad finds no page type and renders no section until InitView saves one again.
        /// </summary>
        protected override void CleanUpStateSettings()
        {
            base.CleanUpStateSettings();
            ClearStateValue(m_SVQuantityTable);
            ClearStateValue(m_SVPAGEType);
            ClearStateValue(m_SVServices);
            ClearStateValue(m_SVDONEButtonAction);
            ClearStateValue(m_SVUCCDecoratorID);
            ClearStateValue(m_SVHTLINEITEMRATES);
            ClearStateValue(m_SVSURETYBOND);
            
        } // CleanUpStateSettings
        #endregion

        #region Methods

        /// <summary>
        /// This method is called from the Property Interface OSD menu, which allows the
        /// the user to Open Customer Service for the property.
        /// <param name="p_iAddressKey">address key for property</param>
        /// <param name="p_sOccupantType">string occupant type (e.g. TENANT, OWNER, BUILDER)</param>
        /// </summary>
        public Result InitView(int p_iAddressKey, string p_sOccupantType)
        {
            // Results are combined with +=, and IsSuccess is checked on the combined value.
            // Because this starts as Success, its state reflects only LoadByKey at the check
            // below.
            Result lr_Result = Result.Success;

            IAccount lr_Account = CompList.GetByID(m_ACCOUNT) as IAccount;
            // If SetDefaultValues did not register an account, the method returns Success without
            // loading anything or opening a window.
            if (lr_Account != null)
            {
                // The comparison is exact and case-sensitive. Only "BUILDER" changes the account's
                // Occupant; "TENANT", "OWNER" or any other value leaves Occupant as it already
                // was.
                if (p_sOccupantType == "BUILDER")
                {
                    lr_Account.Occupant = "BUILDER";
                }

                // The key is set on the account's own Address before LoadByKey, so the load fills
                // that same Address object, which later page processing reads from CompList.
                lr_Account.Address.AddressKey = p_iAddressKey;

                lr_Result += lr_Account.Address.LoadByKey();

                if (lr_Result.IsSuccess)
                {
                    // The page type is stored before the window opens so that InitialLoad, running
                    // for the opened page, finds m_PAGEURL and calls LoadMoveInSection.
                    SaveStateValue(m_SVPAGEType, m_PAGEURL);
                    lr_Result += OpenModalWindow(PageUrl, m_MOVEINACCOUNTWidth, m_MOVEINACCOUNTHeight, m_MOVEINACCOUNTPageTitle);
                }
                else
                {
                    // A failed address load adds an error result and skips both saving the page
                    // type and opening the window.
                    lr_Result += new Result(this, ResultCodesApplet.FAILEDLoad, ResultSeverity.Error,
                                 "Unable to load Address class in InitView().");
                }
            }
            return lr_Result;
        } // InitView(p_iAddressKey p_sOccupantType)
        /// <summary>
        /// This method is called from the Property Interface OSD menu, which allows the
        /// the user to Open Customer Service for the property.
        /// <param name="p_iAddressKey">address key for property</param>
        /// </summary>
        public Result InitView(int p_iAddressKey)
        {
            // Same sequence as the overload that takes an occupant type, except that the account's
            // Occupant is never changed.
            Result lr_Result = Result.Success;

            IAccount lr_Account = CompList.GetByID(m_ACCOUNT) as IAccount;
            // A missing account means nothing is loaded or opened, and Success is returned.
            if (lr_Account != null)
            {
                // Sets the key first so LoadByKey loads this property's address into the account
                // held in CompList.
                lr_Account.Address.AddressKey = p_iAddressKey;

                lr_Result += lr_Account.Address.LoadByKey();

                if (lr_Result.IsSuccess)
                {
                    // Saving m_PAGEURL as the page type sends the opened window's InitialLoad to
                    // LoadMoveInSection.
                    SaveStateValue(m_SVPAGEType, m_PAGEURL);
                    lr_Result += OpenModalWindow(PageUrl, m_MOVEINACCOUNTWidth, m_MOVEINACCOUNTHeight, m_MOVEINACCOUNTPageTitle);
                }
                else
                {
                    // The page type is not saved on failure, so no move-in section is set up.
                    lr_Result += new Result(this, ResultCodesApplet.FAILEDLoad, ResultSeverity.Error,
                                 "Unable to load Address class in InitView().");
                }
            }
            return lr_Result;
        } // InitView(p_iAddressKey)

        /// <summary>
        /// This is the base method called after the InitView(..) method to process the
        /// form.  This method will open the form and perform Actions accordingly.
        /// </summary>
        protected override Result InitialLoad()
        {
            // Runs the base load, sets the tab title, and then sends the page to one renderer
            // based on the page type saved in view state. Each step runs only while the combined
            // result is still successful.
            Result lr_Result = Result.Success;

            lr_Result += base.InitialLoad();

            if (lr_Result.IsSuccess)
            {
                lr_Result += SetViewTabTitle("Move In Owner");
            }

            if (lr_Result.IsSuccess)
            {
                // A null page type, as after CleanUpStateSettings or without a prior InitView,
                // renders nothing more and returns the result so far.
                object lr_PageName = GetStateValue(m_SVPAGEType);

                if (lr_PageName != null)
                {
                    // Equals on the stored object compares string values when a string was saved.
                    // Only the first matching branch runs, and a value matching none of them
                    // renders nothing.
                    if (lr_PageName.Equals(m_PAGEURL))
                    {
                        lr_Result += LoadMoveInSection();
                    }
                    else if (lr_PageName.Equals(m_CONFIRMATIONPageUrl))
                    {
                        lr_Result += RenderConfirmationPageDetails();
                    }
                    else if (lr_PageName.Equals(m_CONFIRMATIONWITHNOSERVICEPageUrl))
                    {
                        lr_Result += RenderConfirmationNoServicePageDetails();
                    }
                    else if (lr_PageName.Equals(m_INITIALDEPOSITPageUrl))
                    {
                        lr_Result += RenderInitialDepositChargePage();
                    }
                    else if (lr_PageName.Equals("MoveInAccountModifyInitialDepositCharge"))
                    {
                        lr_Result += AddUnitOfMeasurementsToDropDown();
                    }
                }
            }

            return lr_Result;

        } // InitialLoad

        /// <summary>
        /// Handles a change to the include-donation checkbox. When it is checked, the amount box is
        /// enabled and, if empty, prefilled from the donation setup. When it is unchecked, the
        /// amount is set to 0 and the box is disabled.
        /// </summary>
        public Result OnIncludeDonationCheckChange()
        {
            Result lr_Result   = Result.Success;
            // This default is replaced at once by the control value read below.
            bool ldb_CheckValue     = NullDefault.BoolDefault;

           // The unboxing cast requires the control value to be a boxed bool. A null or any other
           // type throws InvalidCastException instead of returning a Result.
           ldb_CheckValue = (bool) this.GetControlValueContaining(GetDecoratedName("includeDonation"));

            if (ldb_CheckValue == true) 
            {
                // The enabled attribute is set to the checkbox value, which is true on this
                // branch, so the amount box becomes editable.
                lr_Result += this.Page.AddCommand(new CmdSetControlAttribute(GetDecoratedName("donationAmount"), "enabled", ldb_CheckValue));
                // Reads the amount already entered so that a value the user typed is not
                // overwritten by the setup default.
                decimal ldc_confirmedDonation = Converter.ConvertToDecimal(this.GetControlValueContaining(GetDecoratedName("donationAmount")));
              
                // The setup default is looked up only when the entered amount is at or below the
                // decimal null default. For example, with a 0 default, an empty box converting to
                // 0 triggers the lookup, while 15 keeps 15.
                if (ldc_confirmedDonation <= NullDefault.DecimalDefault)
                {
                    // The direct cast throws if the component is of another type. A null result
                    // reaches the else branch and adds an error result.
                    IDonationSetup lr_oDonationSetup = (IDonationSetup) ServerApplication.NewComponent("Welririx.Billing.DonationSetup", CurrentUser);

                    if (lr_oDonationSetup != null)
                    {
                        lr_Result += lr_oDonationSetup.GetDonationSetup();
                        // The amount is filled in only when the configured donation exceeds the
                        // null default; otherwise the box stays as it was but enabled.
                        if (lr_oDonationSetup.DonationAmount > NullDefault.DecimalDefault)
                        {
                            lr_Result += base.SetControlValueContaining(GetDecoratedName("donationAmount"), lr_oDonationSetup.DonationAmount);
                        }
                    } else
                    {
                        lr_Result += new Result(this, ResultCodesApplet.NULLComponent, ResultSeverity.Error,
                                       "Donation Setup component is NULL in OnIncludeDonationChange()");
                    }
                }
            } else
            {
                // When unchecked, the amount is cleared to 0 before the box is disabled, so a
                // hidden stale amount is not left in the form.
                lr_Result += base.SetControlValueContaining(GetDecoratedName("donationAmount"), 0);

                // The box is disabled only if clearing the value succeeded. If clearing failed, it
                // stays enabled and the failure is returned.
                if (lr_Result.IsSuccess)
                {
                    lr_Result += this.Page.AddCommand(new CmdSetControlAttribute(GetDecoratedName("donationAmount"), "enabled", ldb_CheckValue));
                }
            }

            
            // Returns the combined result of every control update and setup lookup done on the
            // path taken.
            return lr_Result;
        }
        #endregion

    } // ManageMoveInAccountApplet

} // Welririx.Billing
