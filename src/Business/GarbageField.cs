/*
 * Declares the garbage question types as data holders over the business base classes: a field, its
 * items, and help links for both, each with an interface and a collection. Collections carry an
 * integer filter named for the parent (ServiceOptions, GARBAGEFIELD or GARBAGEITEM), through which
 * the rows of one parent are picked. Items refer to their field through a reference, while help
 * links hold the parent's key as a plain int.
 */
using Welririx.Core.Business;

namespace Welririx.Billing
{
    // The garbage questions of a service (which containers), their items and their help links.

    public interface IGarbageField : IMoveInItemField
    {
        int GarbageFieldKey { get; set; }
        string PickupText { get; set; }
    }

    public interface IGarbageFieldCollection : IComponentCollection
    {
        int ServiceOptions { get; set; }
    }

    public class GarbageField : MoveInItemField, IGarbageField
    {
        public int GarbageFieldKey { get; set; }
        public string PickupText { get; set; }
    }

    /// <summary>
    /// Its body is empty because MoveInItemFieldCollection already has the public ServiceOptions
    /// filter that IGarbageFieldCollection requires.
    /// </summary>
    public class GarbageFieldCollection : MoveInItemFieldCollection<GarbageField, IGarbageField>, IGarbageFieldCollection
    {
    }

    public interface IGarbageFieldHelp : IHelpLink
    {
        int GarbageFieldHelpKey { get; set; }
    }

    public interface IGarbageFieldHelpCollection : IComponentCollection
    {
        int GarbageField { get; set; }
    }

    public class GarbageFieldHelp : HelpLink, IGarbageFieldHelp
    {
        public int GarbageFieldHelpKey { get; set; }
        /// <summary>
        /// The parent field's key as a plain int, which the GARBAGEFIELD filter of
        /// GarbageFieldHelpCollection matches. It is not on IGarbageFieldHelp, so code that holds
        /// only the interface cannot read it.
        /// </summary>
        public int GarbageField { get; set; }
    }

    public class GarbageFieldHelpCollection : BusinessCollection<GarbageFieldHelp, IGarbageFieldHelp>, IGarbageFieldHelpCollection
    {
        public int GarbageField
        {
            // The getter and setter must name the same filter, GARBAGEFIELD, or a value set here
            // would not be the one read back.
            get { return GetFilter<int>("GARBAGEFIELD"); }
            set { SetFilter("GARBAGEFIELD", value); }
        }
    }

    public interface IGarbageItem : IMoveInItem
    {
        int GarbageItemKey { get; set; }
        IGarbageField GarbageField { get; set; }
        string Description { get; set; }
        int MinimumQuantity { get; set; }
    }

    public interface IGarbageItemCollection : IComponentCollection
    {
        int GarbageField { get; set; }
    }

    public class GarbageItem : MoveInItem, IGarbageItem
    {
        public int GarbageItemKey { get; set; }

        public IGarbageField GarbageField
        {
            // The field is kept as a reference named GarbageField, not as a key, unlike the help
            // links, which store their parent as an int.
            get { return GetReference<IGarbageField>("GarbageField"); }
            set { SetReference("GarbageField", value); }
        }
        public string Description { get; set; }
        public int MinimumQuantity { get; set; }
    }

    public class GarbageItemCollection : BusinessCollection<GarbageItem, IGarbageItem>, IGarbageItemCollection
    {
        public int GarbageField
        {
            get { return GetFilter<int>("GARBAGEFIELD"); }
            set { SetFilter("GARBAGEFIELD", value); }
        }
    }

    public interface IGarbageItemHelp : IHelpLink
    {
        int GarbageItemHelpKey { get; set; }
    }

    public interface IGarbageItemHelpCollection : IComponentCollection
    {
        int GarbageItem { get; set; }
    }

    public class GarbageItemHelp : HelpLink, IGarbageItemHelp
    {
        public int GarbageItemHelpKey { get; set; }
        public int GarbageItem { get; set; }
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
