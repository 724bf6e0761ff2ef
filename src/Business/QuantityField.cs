using Welririx.Core;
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

    /// <summary>A quantity question of a service at move-in: its prompt, how items are chosen, and the limits of the total.</summary>
    public interface IQuantityField : IBusinessComponent
    {
        int QuantityFieldKey { get; set; }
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

    public interface IQuantityFieldCollection : IComponentCollection
    {
        int ServiceOptions { get; set; }
    }

    public class QuantityField : BusinessComponent, IQuantityField
    {
        public int QuantityFieldKey { get; set; }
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

    public class QuantityFieldCollection : BusinessCollection<QuantityField, IQuantityField>, IQuantityFieldCollection
    {
        public int ServiceOptions
        {
            get { return GetFilter<int>("SERVICEOPTIONS"); }
            set { SetFilter("SERVICEOPTIONS", value); }
        }
    }

    /// <summary>A help link of a quantity field.</summary>
    public interface IQuantityFieldHelp : IBusinessComponent
    {
        int QuantityFieldHelpKey { get; set; }
        string HelpLinkText { get; set; }
        IKnowledgeBase KnowledgeBase { get; set; }
    }

    public interface IQuantityFieldHelpCollection : IComponentCollection
    {
        int QuantityField { get; set; }
    }

    public class QuantityFieldHelp : BusinessComponent, IQuantityFieldHelp
    {
        public int QuantityFieldHelpKey { get; set; }
        public int QuantityField { get; set; }
        public int DisplayOrder { get; set; }
        public string HelpLinkText { get; set; }

        public IKnowledgeBase KnowledgeBase
        {
            get { return GetReference<IKnowledgeBase>("KnowledgeBase"); }
            set { SetReference("KnowledgeBase", value); }
        }
    }

    public class QuantityFieldHelpCollection : BusinessCollection<QuantityFieldHelp, IQuantityFieldHelp>, IQuantityFieldHelpCollection
    {
        public int QuantityField
        {
            get { return GetFilter<int>("QUANTITYFIELD"); }
            set { SetFilter("QUANTITYFIELD", value); }
        }
    }

    /// <summary>An item that answers a quantity field, with its texts and the limits of its count.</summary>
    public interface IQuantityItem : IBusinessComponent
    {
        int QuantityItemKey { get; set; }
        IQuantityField QuantityField { get; set; }
        string Title { get; set; }
        string RadioButtonText { get; set; }
        string NumericFieldText { get; set; }
        string IncrementLinkText { get; set; }
        string PostIncrementLinkText { get; set; }
        bool IsDefault { get; set; }
        int MinumumQuantity { get; set; }
        int MaximumQuantity { get; set; }
    }

    public interface IQuantityItemCollection : IComponentCollection
    {
        int QuantityField { get; set; }
    }

    public class QuantityItem : BusinessComponent, IQuantityItem
    {
        public int QuantityItemKey { get; set; }

        public IQuantityField QuantityField
        {
            get { return GetReference<IQuantityField>("QuantityField"); }
            set { SetReference("QuantityField", value); }
        }

        public int DisplayOrder { get; set; }
        public string Title { get; set; }
        public string RadioButtonText { get; set; }
        public string NumericFieldText { get; set; }
        public string IncrementLinkText { get; set; }
        public string PostIncrementLinkText { get; set; }
        public bool IsDefault { get; set; }
        public int MinumumQuantity { get; set; }
        public int MaximumQuantity { get; set; }
    }

    public class QuantityItemCollection : BusinessCollection<QuantityItem, IQuantityItem>, IQuantityItemCollection
    {
        public int QuantityField
        {
            get { return GetFilter<int>("QUANTITYFIELD"); }
            set { SetFilter("QUANTITYFIELD", value); }
        }
    }

    /// <summary>A help link of a quantity item.</summary>
    public interface IQuantityItemHelp : IBusinessComponent
    {
        int QuantityItemHelpKey { get; set; }
        string HelpLinkText { get; set; }
        IKnowledgeBase KnowledgeBase { get; set; }
    }

    public interface IQuantityItemHelpCollection : IComponentCollection
    {
        int QuantityItem { get; set; }
    }

    public class QuantityItemHelp : BusinessComponent, IQuantityItemHelp
    {
        public int QuantityItemHelpKey { get; set; }
        public int QuantityItem { get; set; }
        public int DisplayOrder { get; set; }
        public string HelpLinkText { get; set; }

        public IKnowledgeBase KnowledgeBase
        {
            get { return GetReference<IKnowledgeBase>("KnowledgeBase"); }
            set { SetReference("KnowledgeBase", value); }
        }
    }

    public class QuantityItemHelpCollection : BusinessCollection<QuantityItemHelp, IQuantityItemHelp>, IQuantityItemHelpCollection
    {
        public int QuantityItem
        {
            get { return GetFilter<int>("QUANTITYITEM"); }
            set { SetFilter("QUANTITYITEM", value); }
        }
    }
}
