/*
 * Translates each of eleven PickAction values into an event name from CommonEventNames. Looking up
 * an action that is missing from this dictionary with the indexer throws KeyNotFoundException, so
 * any added action needs an entry here.
 */
namespace BB.Slots.Features.PickGames.Common.Utils
{
    using System.Collections.Generic;
    using BB.Slots.Features.PickGames.Common.Models;

    internal static class PickActionEventsMapping
    {
        public static readonly Dictionary<PickAction, string> Mapping = new Dictionary<PickAction, string>
        {
            {PickAction.Advance, CommonEventNames.Advance},
            {PickAction.Lose, CommonEventNames.Lose},
            {PickAction.PickAgain, CommonEventNames.PickAgain},
            {PickAction.Reward, CommonEventNames.Reward},
            {PickAction.Multiplier, CommonEventNames.Multiplier},
            {PickAction.AddCopper, CommonEventNames.Copper},
            {PickAction.AddBronze, CommonEventNames.Bronze},
            {PickAction.AddSilver, CommonEventNames.Silver},
            {PickAction.AddGold, CommonEventNames.Gold},
            {PickAction.AddAll, CommonEventNames.All},
            {PickAction.Collection, CommonEventNames.Collection}
        };
    }
}
