using System.Collections;
using Welririx.Core;
using Welririx.Core.Business;

namespace Welririx.Billing
{
    /// <summary>How move-ins are set up; the first row is the one in force.</summary>
    public interface IMoveInSetup : IBusinessComponent
    {
        int MoveInSetupKey { get; set; }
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
