// Stand-in for the Asset Management module (Welririx.AssetManagement): which asset stands at a
// position of an address. The move-in screens ask only behind the module's licence check.
using System.Collections.Generic;
using Welririx.Core;
using Welririx.Core.Business;

namespace Welririx.AssetManagement
{
    public interface IAsset : IBusinessComponent
    {
        int AssetKey { get; set; }
    }

    public class Asset : BusinessComponent, IAsset
    {
        public int AssetKey { get; set; }
    }

    public interface ILocationHistory : IBusinessComponent
    {
        IAsset Asset { get; set; }
        Result GetCurrentAsset(int addressKey, int position, int assetType);
    }

    public class LocationHistory : BusinessComponent, ILocationHistory
    {
        public int LocationHistoryKey { get; set; }
        public int Address { get; set; }
        public int Position { get; set; }
        public int AssetType { get; set; }

        public IAsset Asset
        {
            get { return GetReference<IAsset>("Asset"); }
            set { SetReference("Asset", value); }
        }

        /// <summary>Loads the latest placing of an asset of the type at the address's position.</summary>
        public Result GetCurrentAsset(int addressKey, int position, int assetType)
        {
            return LoadFirst("ADDRESS = @address AND POSITION = @position AND ASSETTYPE = @type", "LOCATIONHISTORYKEY DESC",
                new Dictionary<string, object> { { "address", addressKey }, { "position", position }, { "type", assetType } });
        }
    }
}
