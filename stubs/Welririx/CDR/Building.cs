// Stand-in for the CDR module's building applications (Welririx.CDR.Building): the move-in reads
// them only behind the CDR licence check, so they carry the members that those lines call and
// no behaviour.
using System;
using System.Collections;
using Welririx.Core;
using Welririx.Core.Business;

namespace Welririx.CDR.Building
{
    public interface IApplicationType : IBusinessComponent
    {
        int ApplicationTypeKey { get; set; }
    }

    public interface IBuildingApplication
    {
        DateTime COOIssuedDateTime { get; }
    }

    public interface IBuildingApplicationCollection : IEnumerable
    {
        int Count { get; }
        Result LoadBuildingApplicationByAPType(int applicationTypeKey, int addressKey);
    }
}
