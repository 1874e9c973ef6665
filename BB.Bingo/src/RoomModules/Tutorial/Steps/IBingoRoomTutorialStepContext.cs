/*
 * Extends the tutorial step context and scene service contracts with a cancellation token and a
 * view context.
 */
using System.Threading;
using BB.Controllers;
using BB.Features.Tutorial;
using BB.Features.Tutorial.Steps;

namespace BB.Bingo.RoomModules.Tutorial.Steps {
    public interface IBingoRoomTutorialStepContext: ITutorialStepsContext, ITutorialSceneService {
        CancellationToken CompleteTutorialToken { get; }
        IViewContext TutorialViewContext { get; }
    }
}
