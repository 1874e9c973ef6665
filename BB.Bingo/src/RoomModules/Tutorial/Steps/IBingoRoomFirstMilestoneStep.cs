using BB.Features.Tutorial.Steps;

namespace BB.Bingo.RoomModules.Tutorial.Steps
{
    /// <summary>
    /// The room tutorial step that points the user at the map milestone once the first objective is completed.
    /// </summary>
    internal interface IBingoRoomFirstMilestoneStep : ITutorialStep<IBingoRoomTutorialStepContext>
    {
    }
}
