/*
 * Describes a service as offered at move-in. A ServiceOptions row refers to its ServiceDefinition,
 * to the request type, work order activity and condition formulas for move-in and move-out, to a
 * knowledge base entry, and to three ServiceField question slots. Each referenced object is read
 * and written through GetReference and SetReference under a name equal to its property, while
 * texts, flags and numbers are plain properties. ServiceDefinition holds only a key and a Service
 * string.
 */
using Welririx.Core.Business;
using Welririx.CRM;
using Welririx.WorkManagement.Activity;
using Welririx.WorkManagement.Condition;

namespace Welririx.Billing
{
    /// <summary>A service as it is offered: its definition and how its move-in and move-out are requested.</summary>
    public interface IServiceOptions : IBusinessComponent
    {
        int ServiceOptionsKey { get; set; }
        IServiceDefinition ServiceDefinition { get; set; }
        IRequestType MoveInRequestType { get; set; }
        IActivityDefinition MoveInWOActivity { get; set; }
        string MoveInRequestText { get; set; }
        string MoveOutRequestText { get; set; }
        bool IsMoveInRequestDifferentFromMoveOut { get; set; }
        IKnowledgeBase MoveInKnowledgeBase { get; set; }
        int TitleBarColor { get; set; }
        /// <summary>
        /// Move-out and move-in each have their own formula reference, so setting one leaves the
        /// other as it was.
        /// </summary>
        IConditionFormula MoveOutSrWoConditionFormula { get; set; }
        IConditionFormula MoveInSrWoConditionFormula { get; set; }
        ServiceAvailability Availability { get; set; }
        string MoveInNotes { get; set; }
        IServiceField ServiceField1 { get; set; }
        IServiceField ServiceField2 { get; set; }
        IServiceField ServiceField3 { get; set; }
    }

    public class ServiceOptions : BusinessComponent, IServiceOptions
    {
        public int ServiceOptionsKey { get; set; }

        /// <summary>
        /// Here and in each reference property below, the getter and setter must pass the same
        /// name, or a value set would not be the one read back.
        /// </summary>
        public IServiceDefinition ServiceDefinition
        {
            get { return GetReference<IServiceDefinition>("ServiceDefinition"); }
            set { SetReference("ServiceDefinition", value); }
        }

        public IRequestType MoveInRequestType
        {
            get { return GetReference<IRequestType>("MoveInRequestType"); }
            set { SetReference("MoveInRequestType", value); }
        }

        public IActivityDefinition MoveInWOActivity
        {
            get { return GetReference<IActivityDefinition>("MoveInWOActivity"); }
            set { SetReference("MoveInWOActivity", value); }
        }

        public string MoveInRequestText { get; set; }
        public string MoveOutRequestText { get; set; }
        public bool IsMoveInRequestDifferentFromMoveOut { get; set; }

        public IKnowledgeBase MoveInKnowledgeBase
        {
            get { return GetReference<IKnowledgeBase>("MoveInKnowledgeBase"); }
            set { SetReference("MoveInKnowledgeBase", value); }
        }

        public int TitleBarColor { get; set; }

        public IConditionFormula MoveOutSrWoConditionFormula
        {
            get { return GetReference<IConditionFormula>("MoveOutSrWoConditionFormula"); }
            set { SetReference("MoveOutSrWoConditionFormula", value); }
        }

        public IConditionFormula MoveInSrWoConditionFormula
        {
            get { return GetReference<IConditionFormula>("MoveInSrWoConditionFormula"); }
            set { SetReference("MoveInSrWoConditionFormula", value); }
        }

        /// <summary>How the service is offered at move-in, and to which occupants.</summary>
        public ServiceAvailability Availability { get; set; }
        /// <summary>
        /// Unlike Availability, these three flags are not on IServiceOptions, so only code that
        /// holds the class itself can read which occupants the service is for.
        /// </summary>
        public bool IsForOwners { get; set; }
        public bool IsForTenants { get; set; }
        public bool IsForBuilders { get; set; }
        public string MoveInNotes { get; set; }

        /// <summary>The questions asked for the service at move-in.</summary>
        public IServiceField ServiceField1
        {
            // The three slots are separate references. Code that wants every question of a service
            // must read ServiceField1, ServiceField2 and ServiceField3 in turn.
            get { return GetReference<IServiceField>("ServiceField1"); }
            set { SetReference("ServiceField1", value); }
        }

        public IServiceField ServiceField2
        {
            get { return GetReference<IServiceField>("ServiceField2"); }
            set { SetReference("ServiceField2", value); }
        }

        public IServiceField ServiceField3
        {
            get { return GetReference<IServiceField>("ServiceField3"); }
            set { SetReference("ServiceField3", value); }
        }
    }

    public interface IServiceDefinition : IBusinessComponent
    {
        /// <summary>
        /// The key and the Service string are all that a definition holds. ServiceOptions reaches
        /// it through its ServiceDefinition reference.
        /// </summary>
        int ServiceDefinitionKey { get; set; }
        string Service { get; set; }
    }

    public class ServiceDefinition : BusinessComponent, IServiceDefinition
    {
        public int ServiceDefinitionKey { get; set; }
        public string Service { get; set; }
    }
}
