/*
 * Action model holding the creature move models for one action, while the base class keeps the
 * action type.
 */
namespace BB.Bingo.RoomModules.Minions.Common.Models.Actions {
    internal class MinionsMoveActionModel : MinionsActionModelBase {
        public readonly MinionsCreatureMoveModel[] MoveModels;

        public MinionsMoveActionModel(MinionsActionType type, MinionsCreatureMoveModel[] moveModels) : base(type) {
            MoveModels = moveModels;
        }
    }
}
