/*
 * Tutorial step context for the join flow. On top of the step context and scene service it
 * supplies a FriendsCenterUserModel, an animation direction, the join tooltip position and a view
 * context.
 */
using BB.Controllers;
using BB.Features.SocialNetwork.Friends.Models;
using BB.Features.Tutorial;
using BB.Features.Tutorial.Steps;
using Monosyne;

namespace BB.Features.Bsn.Nfc.Tutorial
{
    public interface INewFriendsCenterJoinTutorialStepsContext : ITutorialStepsContext, ITutorialSceneService
    {
        FriendsCenterUserModel UserModel { get; }

        Features.Views.AnimationDirection AnimationDirection { get; }

        Vector2D JoinTooltipPosition { get; }

        BB.Controllers.IViewContext ViewContext { get; }
    }
}
