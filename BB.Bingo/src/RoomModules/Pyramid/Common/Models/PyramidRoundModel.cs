/*
 * Immutable pyramid round snapshot holding the current round bar, the earlier round bar in
 * RoundBarOld, and the collected items model.
 */
using BB.Bingo.Room.Modules.Common.Models;

namespace BB.Bingo.RoomModules.Pyramid.Common.Models
{
    internal class PyramidRoundModel
    {
        public readonly RoundBarModel RoundBar;
        public readonly RoundBarModel RoundBarOld;
        public readonly PyramidCollectedItemsModel CollectedItems;

        public PyramidRoundModel(RoundBarModel roundBar, RoundBarModel roundBarOld, PyramidCollectedItemsModel collectedItems)
        {
            RoundBar = roundBar;
            RoundBarOld = roundBarOld;
            CollectedItems = collectedItems;
        }
    }
}
