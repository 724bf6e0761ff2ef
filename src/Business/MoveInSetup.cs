using System.Collections;
using Welririx.Core;
using Welririx.Core.Business;
using Welririx.CRM;

namespace Welririx.Billing
{
    /// <summary>
    /// How the move-in setup shows a part of the customer section: not at all, shown, collapsed
    /// behind its link, or shown when it holds something (each also under the names that the
    /// screens use for it).
    /// </summary>
    public enum MoveInShowFields
    {
        No = 0,
        ShowCommentsIfPopulatedDisableExpand = No,
        Yes = 1,
        RenderNothing = Yes,
        Display = Yes,
        Collapsed = 2,
        Update = Collapsed,
        Dynamic = 3,
        ShowNothing = Dynamic
    }

    /// <summary>How move-ins are set up; the first row is the one in force.</summary>
    public interface IMoveInSetup : IBusinessComponent
    {
        int MoveInSetupKey { get; set; }
        IKnowledgeBase CancelConfirmationMsg { get; set; }
        IKnowledgeBase ModifyConfirmationMessage { get; set; }
        int ModifyMaxIntervalForNewRequests { get; set; }
        int OrderForConfirmContactInfoSection { get; set; }
        int OrderForServicesSection { get; set; }
        bool ShowConfirmContactInformationSection { get; set; }
        string MoveInDatePrompt { get; set; }
        string ExistingCustomerPrompt { get; set; }
        bool ExistingCustomerDefault { get; set; }
        bool ShowExistingCustomerPrompt { get; set; }
        string SearchCallerPrompt { get; set; }
        string OccupantPrompt { get; set; }
        IKnowledgeBase SecondTenantMessage { get; set; }
        IKnowledgeBase SecondOwnerMessage { get; set; }
        IKnowledgeBase TenantNoOwnerMessage { get; set; }
        string ConfirmationMessage { get; set; }
        Welririx.CDR.Building.IApplicationType CDRBuildingApplicationType { get; set; }
        bool ShowAddressSection { get; set; }
        int OrderForMoveInDateSection { get; set; }
        int OrderForContactSection { get; set; }
        int OrderForProvidedServicesSection { get; set; }
        int OrderForOptionalServicesSection { get; set; }
        bool ShowLocateByServiceAddressLink { get; set; }
        bool UseIDAsSearchParameter { get; set; }
        bool UsePhoneAsSearchParameter { get; set; }
        bool UseEmailAsSearchParameter { get; set; }
        bool UseLicenseAsSearchParameter { get; set; }
        bool UseFirstNameAsSearchParameter { get; set; }
        bool UseLastNameAsSearchParameter { get; set; }
        int OrderForIDSearchParameter { get; set; }
        int OrderForPhoneSearchParameter { get; set; }
        int OrderForEmailSearchParameter { get; set; }
        int OrderForLicenseSearchParameter { get; set; }
        int OrderForFirstNameSearchParameter { get; set; }
        int OrderForLastNameSearchParameter { get; set; }
        string IDTitleForSearchParameter { get; set; }
        string PhoneTitleForSearchParameter { get; set; }
        string EmailTitleForSearchParameter { get; set; }
        string LicenseTitleForSearchParameter { get; set; }
        string FirstNameTitleForSearchParameter { get; set; }
        string LastNameTitleForSearchParameter { get; set; }
        bool ShowExistingCustomerFields { get; set; }
        bool ShowCustomerAlerts { get; set; }
        MoveInShowFields ShowCommentsForExistingCustomer { get; set; }
        MoveInShowFields ShowCommentsForNewCustomer { get; set; }
        MoveInShowFields ShowCommentsForExistingContact { get; set; }
        MoveInShowFields ShowCommentsForNewContact { get; set; }
        MoveInShowFields ShowSeasonalAddressForExistingContact { get; set; }
        MoveInShowFields ShowSeasonalAddressForNewContact { get; set; }
    }

    public interface IMoveInSetupCollection : IEnumerable
    {
        int Count { get; }
        IMoveInSetup this[int index] { get; }
        Result Load();
    }

    public class MoveInSetup : BusinessComponent, IMoveInSetup
    {
        public int MoveInSetupKey { get; set; }
        public string Description { get; set; }

        /// <summary>The text shown on the cancel confirmation.</summary>
        public IKnowledgeBase CancelConfirmationMsg
        {
            get { return GetReference<IKnowledgeBase>("CancelConfirmationMsg"); }
            set { SetReference("CancelConfirmationMsg", value); }
        }

        /// <summary>The text shown on the modify confirmation.</summary>
        public IKnowledgeBase ModifyConfirmationMessage
        {
            get { return GetReference<IKnowledgeBase>("ModifyConfirmationMessage"); }
            set { SetReference("ModifyConfirmationMessage", value); }
        }

        /// <summary>Days that a new move-in date must lie ahead before a new request is offered.</summary>
        public int ModifyMaxIntervalForNewRequests { get; set; }

        /// <summary>The slot (1 or 2) of the modify screen that shows the contact section.</summary>
        public int OrderForConfirmContactInfoSection { get; set; }

        /// <summary>The slot (1 or 2) of the modify screen that shows the services section.</summary>
        public int OrderForServicesSection { get; set; }

        public bool ShowConfirmContactInformationSection { get; set; }

        /// <summary>The move-in screen's prompts; an empty prompt is filled from the applet's texts.</summary>
        public string MoveInDatePrompt { get; set; }
        public string ExistingCustomerPrompt { get; set; }
        public bool ExistingCustomerDefault { get; set; }
        public bool ShowExistingCustomerPrompt { get; set; }
        public string SearchCallerPrompt { get; set; }
        public string OccupantPrompt { get; set; }

        /// <summary>The messages about who already lives at the address.</summary>
        public IKnowledgeBase SecondTenantMessage
        {
            get { return GetReference<IKnowledgeBase>("SecondTenantMessage"); }
            set { SetReference("SecondTenantMessage", value); }
        }

        public IKnowledgeBase SecondOwnerMessage
        {
            get { return GetReference<IKnowledgeBase>("SecondOwnerMessage"); }
            set { SetReference("SecondOwnerMessage", value); }
        }

        public IKnowledgeBase TenantNoOwnerMessage
        {
            get { return GetReference<IKnowledgeBase>("TenantNoOwnerMessage"); }
            set { SetReference("TenantNoOwnerMessage", value); }
        }

        /// <summary>The text on the move-in confirmation.</summary>
        public string ConfirmationMessage { get; set; }

        /// <summary>The building permit application type whose certificate of occupancy a builder's move-in needs.</summary>
        public Welririx.CDR.Building.IApplicationType CDRBuildingApplicationType
        {
            get { return GetReference<Welririx.CDR.Building.IApplicationType>("CDRBuildingApplicationType"); }
            set { SetReference("CDRBuildingApplicationType", value); }
        }

        /// <summary>The slots (1 to 6) of the move-in screen's sections; a section outside them is not shown.</summary>
        public bool ShowAddressSection { get; set; }
        public int OrderForMoveInDateSection { get; set; }
        public int OrderForContactSection { get; set; }
        public int OrderForProvidedServicesSection { get; set; }
        public int OrderForOptionalServicesSection { get; set; }

        /// <summary>The customer search: which parameters it offers, in which order, under which titles.</summary>
        public bool ShowLocateByServiceAddressLink { get; set; }
        public bool UseIDAsSearchParameter { get; set; }
        public bool UsePhoneAsSearchParameter { get; set; }
        public bool UseEmailAsSearchParameter { get; set; }
        public bool UseLicenseAsSearchParameter { get; set; }
        public bool UseFirstNameAsSearchParameter { get; set; }
        public bool UseLastNameAsSearchParameter { get; set; }
        public int OrderForIDSearchParameter { get; set; }
        public int OrderForPhoneSearchParameter { get; set; }
        public int OrderForEmailSearchParameter { get; set; }
        public int OrderForLicenseSearchParameter { get; set; }
        public int OrderForFirstNameSearchParameter { get; set; }
        public int OrderForLastNameSearchParameter { get; set; }
        public string IDTitleForSearchParameter { get; set; }
        public string PhoneTitleForSearchParameter { get; set; }
        public string EmailTitleForSearchParameter { get; set; }
        public string LicenseTitleForSearchParameter { get; set; }
        public string FirstNameTitleForSearchParameter { get; set; }
        public string LastNameTitleForSearchParameter { get; set; }

        /// <summary>How the customer's identification, alerts, comments and seasonal address show.</summary>
        public bool ShowExistingCustomerFields { get; set; }
        public bool ShowCustomerAlerts { get; set; }
        public MoveInShowFields ShowCommentsForExistingCustomer { get; set; }
        public MoveInShowFields ShowCommentsForNewCustomer { get; set; }
        public MoveInShowFields ShowCommentsForExistingContact { get; set; }
        public MoveInShowFields ShowCommentsForNewContact { get; set; }
        public MoveInShowFields ShowSeasonalAddressForExistingContact { get; set; }
        public MoveInShowFields ShowSeasonalAddressForNewContact { get; set; }
    }

    /// <summary>One pass of the move-in customer search: the parameters that must all be given and match.</summary>
    public interface IMoveInCustSearch : IBusinessComponent
    {
        bool IncludeID { get; set; }
        bool IncludePhone { get; set; }
        bool IncludeEmail { get; set; }
        bool IncludeLicense { get; set; }
        bool IncludeFirstName { get; set; }
        bool IncludeLastName { get; set; }
    }

    public interface IMoveInCustSearchCollection : IComponentCollection
    {
    }

    public class MoveInCustSearch : BusinessComponent, IMoveInCustSearch
    {
        public int MoveInCustSearchKey { get; set; }
        public int PerformOrder { get; set; }
        public bool IncludeID { get; set; }
        public bool IncludePhone { get; set; }
        public bool IncludeEmail { get; set; }
        public bool IncludeLicense { get; set; }
        public bool IncludeFirstName { get; set; }
        public bool IncludeLastName { get; set; }
    }

    public class MoveInCustSearchCollection : BusinessCollection<MoveInCustSearch, IMoveInCustSearch>, IMoveInCustSearchCollection
    {
    }

    public class MoveInSetupCollection : BusinessCollection<MoveInSetup, IMoveInSetup>, IMoveInSetupCollection
    {
    }

    /// <summary>How move-outs are set up; the first row is the one in force.</summary>
    public interface IMoveOutSetup : IBusinessComponent
    {
        int MoveOutSetupKey { get; set; }
    }

    public interface IMoveOutSetupCollection : IEnumerable
    {
        int Count { get; }
        IMoveOutSetup this[int index] { get; }
        Result Load();
    }

    public class MoveOutSetup : BusinessComponent, IMoveOutSetup
    {
        public int MoveOutSetupKey { get; set; }
        public string Description { get; set; }
    }

    public class MoveOutSetupCollection : BusinessCollection<MoveOutSetup, IMoveOutSetup>, IMoveOutSetupCollection
    {
    }
}
