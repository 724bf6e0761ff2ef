using Welririx.Core;
using Welririx.Core.Business;
using Welririx.CRM;

namespace Welririx.Billing
{
    /// <summary>A garbage question of a service at move-in: its prompt, how items are chosen, and the limits of the total.</summary>
    public interface IGarbageField : IBusinessComponent
    {
        int GarbageFieldKey { get; set; }
        string MoveInPrompt { get; set; }
        MoveInItemPromptType PromptType { get; set; }
        int MinimumQuantity { get; set; }
        int MaximumQuantity { get; set; }
        bool IsShowMinMaxRange { get; set; }
        string TotalFieldText { get; set; }
        string IncrementLinkText { get; set; }
        string DecrementLinkText { get; set; }
        string PostIncrementLinkText { get; set; }
        string PickupText { get; set; }
    }

    public interface IGarbageFieldCollection : IComponentCollection
    {
        int ServiceOptions { get; set; }
    }

    public class GarbageField : BusinessComponent, IGarbageField
    {
        public int GarbageFieldKey { get; set; }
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
        public string PickupText { get; set; }
    }

    public class GarbageFieldCollection : BusinessCollection<GarbageField, IGarbageField>, IGarbageFieldCollection
    {
        public int ServiceOptions
        {
            get { return GetFilter<int>("SERVICEOPTIONS"); }
            set { SetFilter("SERVICEOPTIONS", value); }
        }
    }

    /// <summary>A help link of a garbage field.</summary>
    public interface IGarbageFieldHelp : IBusinessComponent
    {
        int GarbageFieldHelpKey { get; set; }
        string HelpLinkText { get; set; }
        IKnowledgeBase KnowledgeBase { get; set; }
    }

    public interface IGarbageFieldHelpCollection : IComponentCollection
    {
        int GarbageField { get; set; }
    }

    public class GarbageFieldHelp : BusinessComponent, IGarbageFieldHelp
    {
        public int GarbageFieldHelpKey { get; set; }
        public int GarbageField { get; set; }
        public int DisplayOrder { get; set; }
        public string HelpLinkText { get; set; }

        public IKnowledgeBase KnowledgeBase
        {
            get { return GetReference<IKnowledgeBase>("KnowledgeBase"); }
            set { SetReference("KnowledgeBase", value); }
        }
    }

    public class GarbageFieldHelpCollection : BusinessCollection<GarbageFieldHelp, IGarbageFieldHelp>, IGarbageFieldHelpCollection
    {
        public int GarbageField
        {
            get { return GetFilter<int>("GARBAGEFIELD"); }
            set { SetFilter("GARBAGEFIELD", value); }
        }
    }

    /// <summary>An item that answers a garbage field, with its texts and the limits of its count.</summary>
    public interface IGarbageItem : IBusinessComponent
    {
        int GarbageItemKey { get; set; }
        IGarbageField GarbageField { get; set; }
        string Description { get; set; }
        string RadioButtonText { get; set; }
        string NumericFieldText { get; set; }
        string IncrementLinkText { get; set; }
        string PostIncrementLinkText { get; set; }
        bool IsDefault { get; set; }
        int MinimumQuantity { get; set; }
        int MaximumQuantity { get; set; }
    }

    public interface IGarbageItemCollection : IComponentCollection
    {
        int GarbageField { get; set; }
    }

    public class GarbageItem : BusinessComponent, IGarbageItem
    {
        public int GarbageItemKey { get; set; }

        public IGarbageField GarbageField
        {
            get { return GetReference<IGarbageField>("GarbageField"); }
            set { SetReference("GarbageField", value); }
        }

        public int DisplayOrder { get; set; }
        public string Description { get; set; }
        public string RadioButtonText { get; set; }
        public string NumericFieldText { get; set; }
        public string IncrementLinkText { get; set; }
        public string PostIncrementLinkText { get; set; }
        public bool IsDefault { get; set; }
        public int MinimumQuantity { get; set; }
        public int MaximumQuantity { get; set; }
    }

    public class GarbageItemCollection : BusinessCollection<GarbageItem, IGarbageItem>, IGarbageItemCollection
    {
        public int GarbageField
        {
            get { return GetFilter<int>("GARBAGEFIELD"); }
            set { SetFilter("GARBAGEFIELD", value); }
        }
    }

    /// <summary>A help link of a garbage item.</summary>
    public interface IGarbageItemHelp : IBusinessComponent
    {
        int GarbageItemHelpKey { get; set; }
        string HelpLinkText { get; set; }
        IKnowledgeBase KnowledgeBase { get; set; }
    }

    public interface IGarbageItemHelpCollection : IComponentCollection
    {
        int GarbageItem { get; set; }
    }

    public class GarbageItemHelp : BusinessComponent, IGarbageItemHelp
    {
        public int GarbageItemHelpKey { get; set; }
        public int GarbageItem { get; set; }
        public int DisplayOrder { get; set; }
        public string HelpLinkText { get; set; }

        public IKnowledgeBase KnowledgeBase
        {
            get { return GetReference<IKnowledgeBase>("KnowledgeBase"); }
            set { SetReference("KnowledgeBase", value); }
        }
    }

    public class GarbageItemHelpCollection : BusinessCollection<GarbageItemHelp, IGarbageItemHelp>, IGarbageItemHelpCollection
    {
        public int GarbageItem
        {
            get { return GetFilter<int>("GARBAGEITEM"); }
            set { SetFilter("GARBAGEITEM", value); }
        }
    }
}
