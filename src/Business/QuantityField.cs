/*
 * Declares the quantity question types as data holders over the business base classes: a field,
 * its items, and help links for each, every one with an interface and a collection. Fields are
 * picked by the ServiceOptions filter of their base collection and items by their QUANTITYFIELD
 * filter. Help links are picked by the field or item key that they hold as an int. Items alone
 * refer to their field through a reference.
 */
using Welririx.Core.Business;

namespace Welririx.Billing
{
    // The quantity questions of a service (how many people, what size of home), their items and their help links.

    public interface IQuantityField : IMoveInItemField
    {
        int QuantityFieldKey { get; set; }
    }

    public interface IQuantityFieldCollection : IComponentCollection
    {
        /// <summary>
        /// QuantityFieldCollection declares nothing of its own. The public ServiceOptions of
        /// MoveInItemFieldCollection meets this requirement.
        /// </summary>
        int ServiceOptions { get; set; }
    }

    public class QuantityField : MoveInItemField, IQuantityField
    {
        public int QuantityFieldKey { get; set; }
    }

    public class QuantityFieldCollection : MoveInItemFieldCollection<QuantityField, IQuantityField>, IQuantityFieldCollection
    {
    }

    public interface IQuantityFieldHelp : IHelpLink
    {
        int QuantityFieldHelpKey { get; set; }
    }

    public interface IQuantityFieldHelpCollection : IComponentCollection
    {
        int QuantityField { get; set; }
    }

    public class QuantityFieldHelp : HelpLink, IQuantityFieldHelp
    {
        public int QuantityFieldHelpKey { get; set; }
        /// <summary>
        /// The parent field's key, which the QUANTITYFIELD filter of QuantityFieldHelpCollection
        /// matches. IQuantityFieldHelp does not expose it.
        /// </summary>
        public int QuantityField { get; set; }
    }

    public class QuantityFieldHelpCollection : BusinessCollection<QuantityFieldHelp, IQuantityFieldHelp>, IQuantityFieldHelpCollection
    {
        public int QuantityField
        {
            get { return GetFilter<int>("QUANTITYFIELD"); }
            set { SetFilter("QUANTITYFIELD", value); }
        }
    }

    public interface IQuantityItem : IMoveInItem
    {
        int QuantityItemKey { get; set; }
        IQuantityField QuantityField { get; set; }
        string Title { get; set; }
        int MinumumQuantity { get; set; }
    }

    public interface IQuantityItemCollection : IComponentCollection
    {
        int QuantityField { get; set; }
    }

    public class QuantityItem : MoveInItem, IQuantityItem
    {
        public int QuantityItemKey { get; set; }

        public IQuantityField QuantityField
        {
            // The field is stored as a reference named QuantityField, while QuantityItemCollection
            // picks items by the field's int key under QUANTITYFIELD.
            get { return GetReference<IQuantityField>("QuantityField"); }
            set { SetReference("QuantityField", value); }
        }
        public string Title { get; set; }
        public int MinumumQuantity { get; set; }
    }

    public class QuantityItemCollection : BusinessCollection<QuantityItem, IQuantityItem>, IQuantityItemCollection
    {
        public int QuantityField
        {
            // This is the same filter name that QuantityFieldHelpCollection uses. The getter and
            // setter must name it alike, or a value set would not be the one read.
            get { return GetFilter<int>("QUANTITYFIELD"); }
            set { SetFilter("QUANTITYFIELD", value); }
        }
    }

    public interface IQuantityItemHelp : IHelpLink
    {
        int QuantityItemHelpKey { get; set; }
    }

    public interface IQuantityItemHelpCollection : IComponentCollection
    {
        int QuantityItem { get; set; }
    }

    public class QuantityItemHelp : HelpLink, IQuantityItemHelp
    {
        public int QuantityItemHelpKey { get; set; }
        /// <summary>
        /// The parent item's key, which the QUANTITYITEM filter of QuantityItemHelpCollection
        /// matches. It is not on IQuantityItemHelp.
        /// </summary>
        public int QuantityItem { get; set; }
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
