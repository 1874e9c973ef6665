/*
 * Animates the rewards of one crab as they fly. It takes the theme, the game popup view, that
 * crab's component and its item model, plus a cancellation token for the returned task.
 */
using BB.Features.PickCrab.Common.Models.Game;
using BB.Features.PickCrab.Game.Resources.Components;
using BB.Features.PickCrab.Game.Resources.Views;
using System.Threading.Tasks;
using System.Threading;

namespace BB.Features.PickCrab.Game.Animations
{
    internal interface IPickCrabGameAnimator
    {
        Task ShowFlyRewardsAnimationAsync(string themeName,
            IPickCrabGamePopupView popupView,
            IPickCrabItemComponent crabComponent,
            PickCrabItemModel crabModel,
            CancellationToken token);
    }
}
