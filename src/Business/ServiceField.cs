/*
 * Declares a move-in service question, its answer options, and help links for both, each a data
 * holder over the business base classes. Options and question help links are picked by the
 * SERVICEFIELD filter and hold the question's key as an int. Option help links are picked by the
 * SERVICEFIELDRBOPTION filter and hold the option's key. Each option carries a numeric Value and
 * an IsDefault flag.
 */
using Welririx.Core;
using Welririx.Core.Business;

namespace Welririx.Billing
{
    /// <summary>A question asked for a service at move-in (its prompt), answered by one of its options.</summary>
    public interface IServiceField : IBusinessComponent
    {
        int ServiceFieldKey { get; set; }
        string MoveInPrompt { get; set; }
        /// <summary>
        /// ServiceField declares no Load of its own, so the Load this interface requires comes from
        /// BusinessComponent.
        /// </summary>
        Result Load();
    }

    public class ServiceField : BusinessComponent, IServiceField
    {
        public int ServiceFieldKey { get; set; }
        public string Description { get; set; }
        public string MoveInPrompt { get; set; }
    }

    /// <summary>An answer to a service field: its text and the value it gives the service.</summary>
    public interface IServiceFieldRBOption : IBusinessComponent
    {
        int ServiceFieldRBOptionKey { get; set; }
        string OptionText { get; set; }
        /// <summary>
        /// A double, so an answer can give the service a fractional value as well as a whole one.
        /// </summary>
        double Value { get; set; }
        bool IsDefault { get; set; }
    }

    public interface IServiceFieldRBOptionCollection : IComponentCollection
    {
        int ServiceField { get; set; }
    }

    public class ServiceFieldRBOption : BusinessComponent, IServiceFieldRBOption
    {
        public int ServiceFieldRBOptionKey { get; set; }
        /// <summary>
        /// The owning question's key, which the SERVICEFIELD filter matches. Neither it nor
        /// DisplayOrder is on the interface.
        /// </summary>
        public int ServiceField { get; set; }
        public int DisplayOrder { get; set; }
        public string OptionText { get; set; }
        public double Value { get; set; }
        public bool IsDefault { get; set; }
    }

    public class ServiceFieldRBOptionCollection : BusinessCollection<ServiceFieldRBOption, IServiceFieldRBOption>, IServiceFieldRBOptionCollection
    {
        public int ServiceField
        {
            // ServiceFieldHelpCollection uses this same SERVICEFIELD name for its own filter. The
            // getter and setter here must name it alike.
            get { return GetFilter<int>("SERVICEFIELD"); }
            set { SetFilter("SERVICEFIELD", value); }
        }
    }

    public interface IServiceFieldHelp : IHelpLink
    {
        int ServiceFieldHelpKey { get; set; }
    }

    public interface IServiceFieldHelpCollection : IComponentCollection
    {
        int ServiceField { get; set; }
    }

    public class ServiceFieldHelp : HelpLink, IServiceFieldHelp
    {
        public int ServiceFieldHelpKey { get; set; }
        /// <summary>
        /// The question's key is held as an int here, unlike ServiceOptions, which refers to a
        /// question through a reference.
        /// </summary>
        public int ServiceField { get; set; }
    }

    public class ServiceFieldHelpCollection : BusinessCollection<ServiceFieldHelp, IServiceFieldHelp>, IServiceFieldHelpCollection
    {
        public int ServiceField
        {
            get { return GetFilter<int>("SERVICEFIELD"); }
            set { SetFilter("SERVICEFIELD", value); }
        }
    }

    public interface IServiceFieldRBOptionHelp : IHelpLink
    {
        int ServiceFieldRBOptionHelpKey { get; set; }
    }

    public interface IServiceFieldRBOptionHelpCollection : IComponentCollection
    {
        int ServiceFieldRBOption { get; set; }
    }

    public class ServiceFieldRBOptionHelp : HelpLink, IServiceFieldRBOptionHelp
    {
        public int ServiceFieldRBOptionHelpKey { get; set; }
        /// <summary>
        /// The option's key as an int, which the SERVICEFIELDRBOPTION filter below reads.
        /// </summary>
        public int ServiceFieldRBOption { get; set; }
    }

    public class ServiceFieldRBOptionHelpCollection : BusinessCollection<ServiceFieldRBOptionHelp, IServiceFieldRBOptionHelp>, IServiceFieldRBOptionHelpCollection
    {
        public int ServiceFieldRBOption
        {
            get { return GetFilter<int>("SERVICEFIELDRBOPTION"); }
            set { SetFilter("SERVICEFIELDRBOPTION", value); }
        }
    }
}
