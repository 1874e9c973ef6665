/*
 * Balloon item view with a non-null rewards component and a frame pulse. It can be shown and
 * hidden, and it returns its blow-up and show-reward animations as non-null interval actions.
 */
using JetBrains.Annotations;
using BB.Assets;
using BB.Features.Views.Components;
using ContentSystem.Scenes;
using Monosyne;
using Monosyne.Actions;
using Monosyne.Actions.Interval;

namespace BB.Bingo.RoomModules.Balloons.Round.Views
{
    internal interface IBalloonsItemView : IContentView
    {
        [NotNull]
        IRewardsComponent RewardsComponent { get; }
        IFramePulse FramePulse { get; }

        void Show();
        /// <summary>
        /// Without an argument, withAnim is false, so the hide is animated only when the caller
        /// asks.
        /// </summary>
        void Hide(bool withAnim = false);
        [NotNull]
        AbstractIntervalAction GetBlowUpAction();
        [NotNull]
        AbstractIntervalAction GetShowRewardAction();
    }
}
