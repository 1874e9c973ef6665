/*
 * True for a DaubAlert or DoubleXp boost with a nonzero CityId, so such a boost is never IsGlobal.
 */
using System;
using BB.Features.Boosts.Models;
using BB.Utils;

namespace BB.Features.Store.Tabs.Boosts.Models
{
    public static class StoreBoostModelExtension
    {
        public static bool IsRoomRelatedGlobalBoost(this StoreBoostModel model)
        {
            return model.Type.In(BoostType.DaubAlert, BoostType.DoubleXp) && model.CityId != 0;
        }
    }
}
