/*
 * Model of one step: the per-card action models, stored as the list passed in rather than a copy.
 */
using System.Collections.Generic;

namespace BB.Bingo.RoomModules.Minions.Common.Models.Actions {
    public class MinionsStepModel {
        public readonly List<MinionsCardActionsModel> CardsActions;
        
        public MinionsStepModel(List<MinionsCardActionsModel> cardsActions) {
            CardsActions = cardsActions;
        }
    }
}
