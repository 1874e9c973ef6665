/*
 * Die action listing the ids of the creatures that die, filled from the DTO's creatureIds.
 */
namespace BB.Bingo.RoomModules.Minions.Common.Models.Actions
{
    internal class MinionsDieActionModel : MinionsActionModelBase
    {
        public readonly int[] CreatureIds;

        public MinionsDieActionModel(MinionsActionType type, int[] creatureIds) : base(type)
        {
            CreatureIds = creatureIds;
        }
    }
}
