/*
 * Action model carrying only the ids of the creatures involved, while the base class keeps the
 * action type.
 */
namespace BB.Bingo.RoomModules.Minions.Common.Models.Actions {
    internal class MinionsTeaseActionModel : MinionsActionModelBase {
        public readonly int[] CreatureIds;

        public MinionsTeaseActionModel(MinionsActionType type, int[] creatureIds) : base(type) {
            CreatureIds = creatureIds;
        }
    }
}
