using Welririx.Core.Business;
using Welririx.CRM;

namespace Welririx.Billing
{
    /// <summary>How the items of a quantity or garbage field are chosen: by links, by radio buttons, or by a number.</summary>
    public enum MoveInItemPromptType
    {
        None = 0,
        CheckBox = 1,
        TextLink = CheckBox,
        LinkText = CheckBox,
        RadioButton = 2,
        YesNos = RadioButton,
        EditBox = 3,
        Numeric = EditBox,
        NumericTextBox = EditBox
    }

    /// <summary>A help link of a part of a service's questions, opening a knowledge base entry, shown in its order.</summary>
    public interface IHelpLink : IBusinessComponent
    {
        string HelpLinkText { get; set; }
        IKnowledgeBase KnowledgeBase { get; set; }
    }

    public abstract class HelpLink : BusinessComponent, IHelpLink
    {
        public int DisplayOrder { get; set; }
        public string HelpLinkText { get; set; }

        public IKnowledgeBase KnowledgeBase
        {
            get { return GetReference<IKnowledgeBase>("KnowledgeBase"); }
            set { SetReference("KnowledgeBase", value); }
        }
    }

    /// <summary>A quantity or garbage question of a service at move-in: its prompt, how items are chosen, and the limits of the total.</summary>
    public interface IMoveInItemField : IBusinessComponent
    {
        string MoveInPrompt { get; set; }
        MoveInItemPromptType PromptType { get; set; }
        int MinimumQuantity { get; set; }
        int MaximumQuantity { get; set; }
        bool IsShowMinMaxRange { get; set; }
        string TotalFieldText { get; set; }
        string IncrementLinkText { get; set; }
        string DecrementLinkText { get; set; }
        string PostIncrementLinkText { get; set; }
    }

    public abstract class MoveInItemField : BusinessComponent, IMoveInItemField
    {
        public int ServiceOptions { get; set; }
        public int DisplayOrder { get; set; }
        public string MoveInPrompt { get; set; }
        public MoveInItemPromptType PromptType { get; set; }
        public int MinimumQuantity { get; set; }
        public int MaximumQuantity { get; set; }
        public bool IsShowMinMaxRange { get; set; }
        public string TotalFieldText { get; set; }
        public string IncrementLinkText { get; set; }
        public string DecrementLinkText { get; set; }
        public string PostIncrementLinkText { get; set; }
    }

    /// <summary>The quantity or garbage questions of the service options set in ServiceOptions.</summary>
    public abstract class MoveInItemFieldCollection<TItem, TInterface> : BusinessCollection<TItem, TInterface>
        where TItem : MoveInItemField, TInterface
        where TInterface : class
    {
        public int ServiceOptions
        {
            get { return GetFilter<int>("SERVICEOPTIONS"); }
            set { SetFilter("SERVICEOPTIONS", value); }
        }
    }

    /// <summary>An item that answers a quantity or garbage question, with its texts and the most that may be chosen.</summary>
    public interface IMoveInItem : IBusinessComponent
    {
        string RadioButtonText { get; set; }
        string NumericFieldText { get; set; }
        string IncrementLinkText { get; set; }
        string PostIncrementLinkText { get; set; }
        bool IsDefault { get; set; }
        int MaximumQuantity { get; set; }
    }

    public abstract class MoveInItem : BusinessComponent, IMoveInItem
    {
        public int DisplayOrder { get; set; }
        public string RadioButtonText { get; set; }
        public string NumericFieldText { get; set; }
        public string IncrementLinkText { get; set; }
        public string PostIncrementLinkText { get; set; }
        public bool IsDefault { get; set; }
        public int MaximumQuantity { get; set; }
    }
}
