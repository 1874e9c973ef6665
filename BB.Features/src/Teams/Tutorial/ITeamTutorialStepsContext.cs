/*
 * Context passed to team tutorial steps: the admin and game-cycle flags, the rule anchor
 * positions, the team popup, its view node and view context, and a stop token.
 */
using BB.Controllers;
using BB.Features.Teams.MainTeamScreen.Views;
using BB.Features.Tutorial;
using BB.Features.Tutorial.Steps;
using Monosyne;
using Monosyne.Scene.V3;
using System.Threading;

namespace BB.Features.Teams.Tutorial
{
    public interface ITeamTutorialStepsContext : ITutorialStepsContext, ITutorialSceneService
    {
        bool IsAdmin { get; }
        bool IsGameCycleActive { get; }

        Vector2D TrophiesRulePosition { get; }
        Vector2D AdminRulePosition { get; }

        ITeamPopup TeamPopup { get; }
        ContainerNode View { get; }
        IViewContext ViewContext { get; }
        CancellationToken StopToken { get; }
    }
}
