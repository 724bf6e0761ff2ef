// Stand-in for the Solid Waste Management module's routes (Welririx.SolidWasteManagement): the
// move-in reads them only behind the Solid Waste Management server licence check, so they carry
// the members that those lines call and no behaviour.
using Welririx.Core;
using Welririx.Core.Data;
using Welririx.Property;

namespace Welririx.SolidWasteManagement
{
    public interface ISolidWasteRoute
    {
        int RouteKey { get; set; }
        bool isSunday { get; }
        bool isMonday { get; }
        bool isTuesday { get; }
        bool isWednesday { get; }
        bool isThursday { get; }
        bool isFriday { get; }
        bool isSaturday { get; }
        Result Load();
    }

    public interface ISolidWasteRouteAddress
    {
        IAddress AddressKey { get; }
        ISolidWasteRoute RouteKey { get; }
        Result Load(DBOperativeCollection conditions);
    }
}
