/*
 * Lookup tables for the three prize tiers, keyed by pick action. The round view and the widgets
 * provider use PrizeContainers to find each tier's nodes and PrizeMultipliers to scale the coin
 * win.
 */
using System.Collections.Generic;
using BB.Slots.Features.PickGames.Common.Models;
using BB.Slots.Features.PickGames.Common.Utils;
using Monosyne.Scene.V3.Widgets;

namespace BB.Slots.Features.PickGames.ScatterGame.PenguinCocktail.Utils
{
    internal static class PenguinCocktailConstants
    {
        /// <summary>
        /// Bronze, silver and gold scale the coin win by 1, 2 and 3. A pick action not listed here
        /// throws on lookup.
        /// </summary>
        public static readonly Dictionary<PickAction, int> PrizeMultipliers = new Dictionary<PickAction, int>
        {
            {PickAction.AddBronze, 1},
            {PickAction.AddSilver, 2},
            {PickAction.AddGold, 3}
        };

        /// <summary>
        /// Each tier's node name is taken from PickActionEventsMapping when this class is
        /// initialized, so a tier missing from that mapping fails here.
        /// </summary>
        public static readonly Dictionary<PickAction, string> PrizeContainers = new Dictionary<PickAction, string>
        {
            {PickAction.AddBronze, PickActionEventsMapping.Mapping[PickAction.AddBronze]},
            {PickAction.AddSilver, PickActionEventsMapping.Mapping[PickAction.AddSilver]},
            {PickAction.AddGold, PickActionEventsMapping.Mapping[PickAction.AddGold]},
        };
    }
}
