/*
 * Extension that runs a callback once for a single prize action, or once for each prize container
 * when the action is AddAll.
 */
using System;
using BB.Slots.Features.PickGames.Common.Models;

namespace BB.Slots.Features.PickGames.MiniGame.LuckyLady.Utils
{
    internal static class AggregateActionUtils
    {
        public static void HandleAction(this PickAction picAction, Action<PickAction> predicate)
        {
            if (picAction != PickAction.AddAll)
            {
                predicate(picAction);
                return;
            }
            
            // AddAll has no container of its own, so it expands into the four container actions.
            foreach (var pickAction in LuckyLadyConstants.PrizeContainers.Keys)
            {
                predicate(pickAction);
            }
        }
    }
}
