/*
 * Groups one card's action models under its card id, in the order the converter read the card's
 * action DTOs.
 */
using System.Collections.Generic;

namespace BB.Bingo.RoomModules.Minions.Common.Models.Actions
{
    public class MinionsCardActionsModel
    {
        public readonly int CardId;
        public readonly List<MinionsActionModelBase> CreatureActions;

        public MinionsCardActionsModel(int cardId, List<MinionsActionModelBase> creatureActions)
        {
            CardId = cardId;
            CreatureActions = creatureActions;
        }
    }
}
