using System.Collections;
using Welririx.Core;
using Welririx.Core.Business;
using Welririx.CRM;

namespace Welririx.Billing
{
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
