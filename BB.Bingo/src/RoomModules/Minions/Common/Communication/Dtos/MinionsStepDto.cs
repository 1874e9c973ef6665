/*
 * One step message, grouping the action lists by card id for every card it covers.
 */
namespace BB.Bingo.RoomModules.Minions.Common.Communication.Dtos {
    public class MinionsStepDto {
        public MinionsCardActionsDto[] cards;
    }

    public class MinionsCardActionsDto {
        public int cardId;
        public MinionsActionDataDto[] cardActions;
    }
}
