/*
 * Lists the step action types a roll response can carry. They cover configuration and board
 * changes, roll updates, progress, collecting points and rewards, move and teleport steps, extra
 * rolls, side missions, missions, laps and the event.
 */
namespace BB.Features.Dice.Communication.Dtos.Roll.Actions
{
    public enum StepActionType
    {
        ChangeConfiguration,
        UpdateRolls,
        IncreaseProgress,
        DecreaseProgress,
        CollectPoints,
        CollectMissionRewards,
        CollectTileRewards,
        StartExtraRoll,
        CollectEventRewards,
        CompleteMission,
        StartMoveForward,
        StartMoveBackward,
        StopMoveForward,
        StopMoveBackward,
        StopExtraRoll,
        UpdateSideMissionProgress,
        CompleteSideMission,
        CompleteEvent,
        ChangeBoard,
        TeleportForward,
        TeleportBackwards,
        CompleteLap
    }
}
