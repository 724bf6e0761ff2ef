/*
 * Loads the help links for one section of the move-in screens. A caller passes a MoveInHelpLines
 * value, and LoadMoveInHelp fills the collection with the MoveInHelp rows whose LINE column equals
 * that value's number.
 */
using System.Collections;
using System.Collections.Generic;
using Welririx.Core;
using Welririx.Core.Business;
using Welririx.CRM;

namespace Welririx.Billing
{
    /// <summary>The section of a move-in screen that a help line belongs to.</summary>
    public enum MoveInHelpLines
    {
        None = 0,
        AdministrationMoveInServiceSection = 1,
        Services = 2,
        Contact = 3,
        /// <summary>
        /// Each alias shares its number with the name above it, so loading by Contact or by
        /// ContactInformationHelp gives the same rows.
        /// </summary>
        ContactInformationHelp = Contact,
        Provided = 4,
        ProvidedSevices = Provided,
        Optional = 5,
        OptionalServices = Optional,
        CustomerIdentificationHelp = 6,
        OccupantPrompt = 7,
        SearchID = 8,
        SeasonalAddress = 9
    }

    /// <summary>A help link shown in a section of the move-in screens, opening a knowledge base entry.</summary>
    public interface IMoveInHelp : IBusinessComponent
    {
        int MoveInHelpKey { get; set; }
        string HelpLinkText { get; set; }
        IKnowledgeBase KnowledgeBase { get; set; }
    }

    public interface IMoveInHelpCollection : IEnumerable
    {
        int Count { get; }
        Result LoadMoveInHelp(MoveInHelpLines lines);
    }

    public class MoveInHelp : BusinessComponent, IMoveInHelp
    {
        public int MoveInHelpKey { get; set; }
        /// <summary>
        /// The section this link belongs to. It is not on IMoveInHelp, which is the type callers
        /// see.
        /// </summary>
        public MoveInHelpLines Line { get; set; }
        public string HelpLinkText { get; set; }

        public IKnowledgeBase KnowledgeBase
        {
            get { return GetReference<IKnowledgeBase>("KnowledgeBase"); }
            set { SetReference("KnowledgeBase", value); }
        }
    }

    public class MoveInHelpCollection : BusinessCollection<MoveInHelp, IMoveInHelp>, IMoveInHelpCollection
    {
        public Result LoadMoveInHelp(MoveInHelpLines lines)
        {
            // The enum is cast to int for the parameter. For example, OptionalServices binds @line
            // = 5, the same value as Optional.
            return LoadWhere("LINE = @line", new Dictionary<string, object> { { "line", (int)lines } });
        }
    }
}
