/*
 * Lists the actions a tile can carry in data responses: progress changes, rewards, moves, the
 * start tile, teleports and extra rolls.
 */
namespace BB.Features.Dice.Communication.Dtos.GetData.Actions
{
    public enum TileActionType
    {
        IncreaseAdventureProgress,
        DecreaseAdventureProgress,
        CollectRewards,
        MoveForward,
        MoveBackwards,
        StartTile,
        ExtraDiceRoll,
        TeleportForward,
        TeleportBackwards,
    }
}
