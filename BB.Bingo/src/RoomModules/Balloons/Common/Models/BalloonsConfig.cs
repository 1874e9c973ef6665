/*
 * Per-route pointer animation values. The defaults apply when the config is missing (no routes) or
 * has no entry for a route; that entry uses 20 for show and 80 for hide.
 */
using BB.Utils;
using System;

namespace BB.Bingo.RoomModules.Balloons.Common.Models
{
    internal class BalloonsConfig
    {
        public RouteConfigModel[] Routes;

        public static readonly BalloonsConfig Default = new BalloonsConfig()
        {
            Routes = Core.Utils.Array<RouteConfigModel>.Empty
        };
    }

    internal class RouteConfigModel
    {
        public int RouteNumber;

        public float PointerShowAnimationValue;

        public float PointerHideAnimationValue;

        public static readonly RouteConfigModel Default = new RouteConfigModel()
        {
            PointerShowAnimationValue = 20,
            PointerHideAnimationValue = 80
        };
    }
}
