/*
 * Holds the fixed set of prize containers that the views and widget provider loop over.
 */
using System.Collections.Generic;
using BB.Slots.Features.PickGames.Common.Models;
using BB.Slots.Features.PickGames.Common.Utils;

namespace BB.Slots.Features.PickGames.MiniGame.LuckyLady.Utils
{
    internal static class LuckyLadyConstants
    {
        /// <summary>
        /// Four entries, one per metal action. The values are event names taken from the shared
        /// mapping when the type is first used, and they double as base names for the scene nodes.
        /// </summary>
        public static readonly Dictionary<PickAction, string> PrizeContainers = new Dictionary<PickAction, string>
        {
            { PickAction.AddCopper, PickActionEventsMapping.Mapping[PickAction.AddCopper] },
            { PickAction.AddBronze, PickActionEventsMapping.Mapping[PickAction.AddBronze] },
            { PickAction.AddSilver, PickActionEventsMapping.Mapping[PickAction.AddSilver] },
            { PickAction.AddGold, PickActionEventsMapping.Mapping[PickAction.AddGold] }
        };
    }
}
