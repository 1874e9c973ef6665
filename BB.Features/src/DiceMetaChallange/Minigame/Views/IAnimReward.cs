/*
 * Animated reward view with a reward placeholder node and a title set from an amount string. It
 * raises a FlyOutPointActivated event and provides interval actions to appear, move, land and
 * hide.
 */
using System;
using BB.Assets;
using ContentSystem.Scenes;
using Monosyne.Actions.Interval;
using Monosyne.Scene.V3;

namespace BB.Features.DiceMetaChallange.Minigame.Views
{
    public interface IAnimReward : IContentView, IDisposableOwner
    {
        event Action FlyOutPointActivated;
        RenderStatesNode RewardPlaceholder { get; }
        AbstractIntervalAction GetAppearAction();
        AbstractIntervalAction GetMoveAction();
        AbstractIntervalAction GetLandAction();
        AbstractIntervalAction GetHideAction();
        void SetRewardTitle(string amount);
    }
}
