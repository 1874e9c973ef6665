/*
 * Plays two animations on the level control popup. The penalty animation runs at a position. The
 * collect animation runs for an item component and receives the instant rewards and whether a hint
 * was used.
 */
using BB.Features.HiddenObjects.Minigame.Level.Components;
using BB.Features.HiddenObjects.Minigame.Level.Views;
using BB.Features.Models.Rewards;
using System.Threading;
using System.Threading.Tasks;
using Monosyne;

namespace BB.Features.HiddenObjects.Minigame.Level.Common.Animations
{
    internal interface IHiddenObjectsLevelAnimator
    {
        /// <summary>
        /// penaltySeconds is nullable, so a penalty animation can be requested without any seconds
        /// value.
        /// </summary>
        Task ShowPenaltyAnimationAsync(IHiddenObjectsLevelControlPopupView levelControlView, int themeId, Vector2D position, int? penaltySeconds, CancellationToken token);

        Task ShowCollectItemAnimationAsync(IHiddenObjectsLevelControlPopupView levelControlView,
            IHiddenObjectsItemComponent itemComponent, int themeId, RewardModel[] instantRewardViews, bool isHintUsed, CancellationToken token);
    }
}
